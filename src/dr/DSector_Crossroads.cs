using UnityEngine;

namespace dr
{
	/// <summary>
	/// Decoration of a crossroads street sector.
	/// </summary>
	public class DSector_Crossroads : MonoBehaviour
	{
	}
}
