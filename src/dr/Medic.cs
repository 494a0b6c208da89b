using UnityEngine;

namespace dr
{
	/// <summary>
	/// Medic kit pickup component.
	/// </summary>
	public class Medic : MonoBehaviour
	{
	}
}
