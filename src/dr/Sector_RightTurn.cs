using UnityEngine;

namespace dr
{
	/// <summary>
	/// Right-turn street sector.
	/// </summary>
	public class Sector_RightTurn : MonoBehaviour
	{
	}
}
