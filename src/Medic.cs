/*
 * Declares Medic in the global namespace as an empty subclass of dr.Medic.
 */
using UnityEngine;

public class Medic : dr.Medic
{
}
