using UnityEngine;

namespace dr
{
	/// <summary>
	/// Crossroads street sector.
	/// </summary>
	public class Sector_Crossroads : MonoBehaviour
	{
	}
}
