using UnityEngine;

namespace dr
{
	/// <summary>
	/// Base component of a hand grenade.
	/// </summary>
	public class Grenade : MonoBehaviour
	{
	}
}
