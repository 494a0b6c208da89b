/*
 * Declares DSector_Street in the global namespace as an empty subclass of dr.DSector_Street.
 */
using UnityEngine;

public class DSector_Street : dr.DSector_Street
{
}
