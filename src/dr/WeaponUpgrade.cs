using UnityEngine;

namespace dr
{
	/// <summary>
	/// Weapon upgrade data of the shop.
	/// </summary>
	public class WeaponUpgrade : MonoBehaviour
	{
	}
}
