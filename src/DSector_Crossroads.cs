/*
 * Declares DSector_Crossroads in the global namespace as an empty subclass of
 * dr.DSector_Crossroads.
 */
using UnityEngine;

public class DSector_Crossroads : dr.DSector_Crossroads
{
}
