using UnityEngine;

namespace dr
{
	/// <summary>
	/// Decoration of a right-turn street sector.
	/// </summary>
	public class DSector_RightTurn : MonoBehaviour
	{
	}
}
