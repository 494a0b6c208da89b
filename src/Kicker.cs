/*
 * Puts dr.Kicker in the global namespace, adding nothing of its own.
 */
using UnityEngine;
using dr;

public class Kicker : dr.Kicker
{
}
