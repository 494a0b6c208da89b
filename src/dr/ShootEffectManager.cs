using UnityEngine;

namespace dr
{
	/// <summary>
	/// Shot effects of the weapons.
	/// </summary>
	public class ShootEffectManager : MonoBehaviour
	{
		/// <summary>
		/// Line effect drawn along a shot.
		/// </summary>
		public class ShootLine : MonoBehaviour
		{
		}
	}
}
