using UnityEngine;

namespace dr
{
	/// <summary>
	/// Straight street sector.
	/// </summary>
	public class Sector_Street : MonoBehaviour
	{
	}
}
