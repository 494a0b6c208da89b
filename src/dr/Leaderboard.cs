using UnityEngine;

namespace dr
{
	/// <summary>
	/// Leaderboard component of the game's leaderboards list.
	/// </summary>
	public class Leaderboard : MonoBehaviour
	{
	}
}
