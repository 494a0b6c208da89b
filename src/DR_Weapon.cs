/*
 * Loads a Weapon from the Weapons resource folder by _WeaponID, sending stakeGun_hc to the
 * stakeGun asset.
 */
using UnityEngine;

public class DR_Weapon : dr.Weapon
{
	public Weapon LoadWeapon()
	{
		string weaponName = _WeaponID;
		if (weaponName == "stakeGun_hc")
			weaponName = "stakeGun";

		return Resources.Load<Weapon>("Weapons/" + weaponName);
	}
}
