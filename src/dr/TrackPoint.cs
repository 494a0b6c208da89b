using UnityEngine;

namespace dr
{
	/// <summary>
	/// Point of the player's track through a street sector.
	/// </summary>
	public class TrackPoint : MonoBehaviour
	{
	}
}
