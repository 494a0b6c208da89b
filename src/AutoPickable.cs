/*
 * Puts dr.AutoPickable in the global namespace, adding nothing of its own.
 */
using UnityEngine;
using dr;

public class AutoPickable : dr.AutoPickable
{
}
