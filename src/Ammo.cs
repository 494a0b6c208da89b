/*
 * Ammo inherits all behaviour from dr.Ammo and declares nothing new.
 */
using UnityEngine;

public class Ammo : dr.Ammo
{
}
