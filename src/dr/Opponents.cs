using System.Collections.Generic;
using Newtonsoft.Json;

namespace dr
{
	/// <summary>
	/// Opponents' best level scores, kept in the "opponents" prefs as JSON {playerId: {levelId: score}}.
	/// </summary>
	public class Opponents
	{
		public class Opponent
		{
			public Opponent(Dictionary<string, int> scores)
			{
				m_scores = scores != null ? scores : new Dictionary<string, int>();
			}

			/// <summary>The opponent's score on the level, or -1 when none.</summary>
			public int GetLevelScore(string levelID)
			{
				int score;
				return levelID != null && m_scores.TryGetValue(levelID, out score) ? score : -1;
			}

			Dictionary<string, int> m_scores;
		}

		public Dictionary<string, Opponent> opponents { get { return m_opponents; } }

		/// <summary>Loads the stored opponents.</summary>
		public void Init()
		{
			m_opponents.Clear();
			string data = App.prefs.GetPrefs("opponents").GetString("data");
			if(string.IsNullOrEmpty(data))
				return;
			var scores = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, int>>>(data);
			foreach(var pair in scores)
				m_opponents[pair.Key] = new Opponent(pair.Value);
		}

		/// <summary>Nothing to poll: the game server sends no opponents' scores.</summary>
		public void ManualUpdate()
		{
		}

		/// <summary>The player's score on the level, or -1 when none.</summary>
		public int GetLevelScore(string playerID, string levelID)
		{
			Opponent opponent;
			return playerID != null && m_opponents.TryGetValue(playerID, out opponent) ? opponent.GetLevelScore(levelID) : -1;
		}

		Dictionary<string, Opponent> m_opponents = new Dictionary<string, Opponent>();
	}
}
