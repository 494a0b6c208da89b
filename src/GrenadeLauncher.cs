/*
 * Weapon subclass that adds a LauncherGrenade prefab, a shot impulse and an up-force setting.
 */
using UnityEngine;

public class GrenadeLauncher : Weapon
{
    public LauncherGrenade _Grenade;

    public float _ShotImpulse;

    public float _UpForce;
}
