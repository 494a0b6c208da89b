using UnityEngine;

namespace dr
{
	/// <summary>
	/// Sounds of a zombie.
	/// </summary>
	public class ZombieSounds : MonoBehaviour
	{
	}
}
