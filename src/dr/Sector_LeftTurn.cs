using UnityEngine;

namespace dr
{
	/// <summary>
	/// Left-turn street sector.
	/// </summary>
	public class Sector_LeftTurn : MonoBehaviour
	{
	}
}
