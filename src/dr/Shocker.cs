using UnityEngine;

namespace dr
{
	/// <summary>
	/// Shocker fun item component.
	/// </summary>
	public class Shocker : MonoBehaviour
	{
	}
}
