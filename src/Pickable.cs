/*
 * Puts dr.Pickable in the global namespace, adding nothing of its own.
 */
using UnityEngine;
using dr;

public class Pickable : dr.Pickable
{
}
