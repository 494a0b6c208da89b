/*
 * Declares WeaponUpgrade in the global namespace as an empty subclass of dr.WeaponUpgrade.
 */
using UnityEngine;

public class WeaponUpgrade : dr.WeaponUpgrade
{
}
