/*
 * Declares DSector_LeftTurn in the global namespace as an empty subclass of dr.DSector_LeftTurn.
 */
using UnityEngine;

public class DSector_LeftTurn : dr.DSector_LeftTurn
{
}
