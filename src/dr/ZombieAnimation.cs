using UnityEngine;

namespace dr
{
	/// <summary>
	/// Animation set of a zombie.
	/// </summary>
	public class ZombieAnimation : MonoBehaviour
	{
	}
}
