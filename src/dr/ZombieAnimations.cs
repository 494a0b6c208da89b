using UnityEngine;

namespace dr
{
	/// <summary>
	/// List of zombie animations.
	/// </summary>
	public class ZombieAnimations : MonoBehaviour
	{
	}
}
