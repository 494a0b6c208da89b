using UnityEngine;

namespace dr
{
	/// <summary>
	/// Pickable item component.
	/// </summary>
	public class Pickable : MonoBehaviour
	{
	}
}
