using UnityEngine;

namespace dr
{
	/// <summary>
	/// Decoration of a T-junction street sector.
	/// </summary>
	public class DSector_TJunction : MonoBehaviour
	{
	}
}
