using UnityEngine;

namespace dr
{
	/// <summary>
	/// Ammo pickup component.
	/// </summary>
	public class Ammo : MonoBehaviour
	{
	}
}
