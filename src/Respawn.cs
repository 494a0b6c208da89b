/*
 * Puts dr.Respawn in the global namespace, adding nothing of its own.
 */
using UnityEngine;
using dr;

public class Respawn : dr.Respawn
{
}
