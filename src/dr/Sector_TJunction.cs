using UnityEngine;

namespace dr
{
	/// <summary>
	/// T-junction street sector.
	/// </summary>
	public class Sector_TJunction : MonoBehaviour
	{
	}
}
