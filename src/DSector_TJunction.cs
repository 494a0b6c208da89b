/*
 * Declares DSector_TJunction in the global namespace as an empty subclass of dr.DSector_TJunction.
 */
using UnityEngine;

public class DSector_TJunction : dr.DSector_TJunction
{    
}
