using UnityEngine;

namespace dr
{
	/// <summary>
	/// Decoration of a finish street sector.
	/// </summary>
	public class DSector_Finish : MonoBehaviour
	{
	}
}
