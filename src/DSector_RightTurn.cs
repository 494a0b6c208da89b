/*
 * Declares DSector_RightTurn in the global namespace as an empty subclass of dr.DSector_RightTurn.
 */
using UnityEngine;

public class DSector_RightTurn : dr.DSector_RightTurn
{
}
