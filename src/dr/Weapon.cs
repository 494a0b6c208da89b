using UnityEngine;

namespace dr
{
	/// <summary>
	/// Shop weapon; _WeaponID names its prefab under Resources/Weapons.
	/// </summary>
	public class Weapon : MonoBehaviour
	{
		public string _WeaponID;
	}
}
