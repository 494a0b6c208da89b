using UnityEngine;

namespace dr
{
	/// <summary>
	/// A game level prefab: its id, its progress type and, for survival levels, the cup scores.
	/// </summary>
	public class Level : MonoBehaviour
	{
		public enum Type
		{
			Normal,
			Survival,
			Battery,
			DailyChallenge,
			Tournament
		}

		public string	_LevelID;
		public Type		_Type;
		/// <summary>Survival scores needed for the bronze, silver and gold cups.</summary>
		public int[]	_CupScores;
	}
}
