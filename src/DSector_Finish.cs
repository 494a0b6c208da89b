/*
 * Declares DSector_Finish in the global namespace as an empty subclass of dr.DSector_Finish.
 */
using UnityEngine;

public class DSector_Finish : dr.DSector_Finish
{
}
