using UnityEngine;

namespace dr
{
	/// <summary>
	/// Decoration of a left-turn street sector.
	/// </summary>
	public class DSector_LeftTurn : MonoBehaviour
	{
	}
}
