using UnityEngine;

namespace dr
{
	/// <summary>
	/// Decoration of a straight street sector.
	/// </summary>
	public class DSector_Street : MonoBehaviour
	{
	}
}
