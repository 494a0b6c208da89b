/*
 * Weapon subclass that adds rate-of-fire and minimum-burst-length settings.
 */
using UnityEngine;

public class MachineGun : Weapon
{
    public float _RateOfFire;

    public int _MinBurstLenght;
}
