using UnityEngine;

namespace dr
{
	/// <summary>
	/// Finish street sector.
	/// </summary>
	public class Sector_Finish : MonoBehaviour
	{
	}
}
