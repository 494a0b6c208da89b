/*
 * Keeps a player name and, for each level ID, a list of survival scores sorted highest first, and
 * stores them in the "scores" prefs section. Init binds the prefs and loads them. Before Init
 * runs, SetPlayerData, OnLevelEnd and Reload do nothing, and the score getters return -1 or empty
 * results. OnLevelEnd adds a score, re-sorts the list, sends the level's best to GameServer_Azure
 * and then saves.
 */
namespace dr
{
	using UnityEngine;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A name pair compared by value through == and Equals; Length is read on both parts without
	/// checks, so neither may be null.
	/// </summary>
	public class PlayerName
	{
		public PlayerName(String firstName, String lastName)
		{
			m_firstName = firstName;
			m_lastName = lastName;
		}

		public String firstName
		{
			get { return m_firstName; }
		}

		public String lastName
		{
			get { return m_lastName; }
		}

		public String fullName
		{
			get { return m_firstName + ' ' + m_lastName; }
		}

		public bool empty
		{
			get { return m_firstName.Length == 0 && m_lastName.Length == 0; }
		}

		/// <summary>
		/// Returns "First L." when there is a last name and that form (first-name length + 3) fits,
		/// otherwise the trimmed first name. Anna/Smith with 10 gives "Anna S."; with 6, 7 &gt; 6,
		/// so the result is "Anna".
		/// </summary>
		public String GetName(int maxLength)
		{
			if (maxLength <= 0)
				return String.Empty;

			if (m_lastName.Length == 0 || (m_firstName.Length + 3) > maxLength)
				return TrimName(m_firstName, maxLength);
			return m_firstName + " " + m_lastName[0] + '.';
		}

		/// <summary>
		/// The casts to object test references without re-entering this operator; two nulls compare
		/// equal, and one null compares unequal.
		/// </summary>
		public static bool operator == (PlayerName p1, PlayerName p2)
		{
			if ((object)p1 == null || (object)p2 == null)
				return ((object)p1 == null && (object)p2 == null);

			return (p1.m_firstName == p2.m_firstName && p1.m_lastName == p2.m_lastName);
		}

		public static bool operator != (PlayerName p1, PlayerName p2)
		{
			if ((object)p1 == null || (object)p2 == null)
				return ((object)p1 != null || (object)p2 != null);

			return (p1.m_firstName != p2.m_firstName || p1.m_lastName != p2.m_lastName);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			PlayerName playerName = obj as PlayerName;
			if (playerName == (PlayerName)null)
				return false;

			return (this == playerName);
		}

		/// <summary>
		/// Equal names have equal lengths, so this agrees with Equals; different names with the
		/// same total length collide.
		/// </summary>
		public override int GetHashCode()
		{
			return m_firstName.Length + m_lastName.Length;
		}

		/// <summary>
		/// Keeps maxLength - 1 chars plus '.', so the result is exactly maxLength long: "Alexander"
		/// at 6 becomes "Alexa.".
		/// </summary>
		private String TrimName(String name, int maxLength)
		{
			if (maxLength < 2 || name.Length <= maxLength)
				return name;

			return name.Substring(0, maxLength - 1) + '.';
		}

		protected String m_firstName = String.Empty;
		protected String m_lastName = String.Empty;
	}

	public class Scores
	{
		public Scores()
		{
		}

		public PlayerName playerName
		{
			get { return m_playerName; }
		}

		/// <summary>
		/// Only the first call binds the prefs and loads.
		/// </summary>
		public void Init()
		{
			if (m_initialized)
				return;

			m_prefs = App.prefs.GetPrefs("scores");

			m_initialized = true;

			Load();
		}

		public void Reload()
		{
			if (!m_initialized)
				return;

			Load();
		}

		public void SetPlayerData(PlayerName playerName)
		{
			if (!m_initialized || playerName == (PlayerName)null || playerName == m_playerName)
				return;

			m_playerName = playerName;
			Save();
		}

		/// <summary>
		/// Index 0 holds the best score because the lists stay sorted descending; -1 covers not
		/// initialized, a null ID or no record.
		/// </summary>
		public int GetLevelScore(String levelID)
		{
			if (!m_initialized || levelID == null)
				return -1;

			List<int> scores;
			if (!m_levelScores.TryGetValue(levelID, out scores))
				return -1;

			return scores.Count > 0 ? scores[0] : -1;
		}

		public int[] GetLevelScores(String levelID)
		{
			if (!m_initialized || levelID == null)
				return new int[0];

			List<int> scores;
			if (!m_levelScores.TryGetValue(levelID, out scores))
				return new int[0];

			return scores.ToArray();
		}

		public Dictionary<String, int> GetTopScores()
		{
			var results = new Dictionary<String, int>(m_levelScores.Count);
			foreach (var entry in m_levelScores)
			{
				if (entry.Value.Count > 0)
					results.Add(entry.Key, entry.Value[0]);
			}
			return results;
		}

		/// <summary>
		/// Zero or negative survival values are not recorded. For example, stored [500, 300] plus
		/// 400 sorts to [500, 400, 300], and 500 goes to the server.
		/// </summary>
		public void OnLevelEnd(Level level, LevelStates lstates)
		{
			if (!m_initialized || !level || String.IsNullOrEmpty(level._LevelID) || lstates == null)
				return;

			int score = LevelProgressHelper.GetSurvivalValue(LevelProgressHelper.GetProgress(level), lstates);
			if (score <= 0)
				return;

			List<int> scores;
			if (!m_levelScores.TryGetValue(level._LevelID, out scores))
			{
				scores = new List<int>(MAX_SCORE_COUNT);
				m_levelScores.Add(level._LevelID, scores);
			}

			scores.Add(score);
			SortScores(scores);
			GameServer_Azure.SetScore(level._LevelID, scores[0]);

			Save();
		}

		/// <summary>
		/// Clears the table first so that Reload cannot duplicate levels. Entries with an empty ID
		/// or no scores are skipped, and a blank stored name keeps the current name.
		/// </summary>
		private void Load()
		{
			m_levelScores.Clear();

			var firstName = m_prefs.GetString("firstPlayerName");
			var lastName = m_prefs.GetString("lastPlayerName");
			var pname = new PlayerName(firstName, lastName);
			if (!pname.empty)
				m_playerName = pname;

			int levelCount = m_prefs.GetInt("levelCount");
			for (int levelIndex = 0; levelIndex < levelCount; levelIndex++)
			{
				String keySuffix = levelIndex.ToString();
				String levelID = m_prefs.GetString("levelID", keySuffix);
				int scoreCount = m_prefs.GetInt("levelScoreCount", keySuffix);

				if (levelID.Length == 0 || scoreCount <= 0)
					continue;

				var scores = new List<int>(scoreCount);
				for (int scoreIndex = 0; scoreIndex < scoreCount; scoreIndex++)
				{
					var score = m_prefs.GetInt("levelScore", keySuffix, scoreIndex.ToString());
					scores.Add(score);
				}

				if (scores.Count == 0)
					continue;

				SortScores(scores);
				m_levelScores.Add(levelID, scores);
				GameServer_Azure.SetScore(levelID, scores[0]);
			}
		}

		/// <summary>
		/// The setters take the value first, then the key parts. Levels are renumbered from 0 in
		/// dictionary order, and at most MAX_SCORE_COUNT scores are written for each. m_prefs is
		/// only set by Init, so callers check that it ran.
		/// </summary>
		private void Save()
		{
			m_prefs.SetString(m_playerName.firstName, "firstPlayerName");
			m_prefs.SetString(m_playerName.lastName, "lastPlayerName");

			m_prefs.SetInt(m_levelScores.Count, "levelCount");

			int levelIndex = 0;
			foreach (var entry in m_levelScores)
			{
				String keySuffix = levelIndex.ToString();
				int scoreCount = Mathf.Min(entry.Value.Count, MAX_SCORE_COUNT);

				m_prefs.SetString(entry.Key, "levelID", keySuffix);
				m_prefs.SetInt(scoreCount, "levelScoreCount", keySuffix);

				for (int scoreIndex = 0; scoreIndex < scoreCount; scoreIndex++)
					m_prefs.SetInt(entry.Value[scoreIndex], "levelScore", keySuffix, scoreIndex.ToString());

				levelIndex++;
			}
		}

		/// <summary>
		/// Negating CompareTo sorts in descending order: [3, 9, 5] becomes [9, 5, 3].
		/// </summary>
		private void SortScores(List<int> scores)
		{
			scores.Sort(delegate(int a, int b)
			{
				return -1 * a.CompareTo(b);
			}
			);
		}

		#region Variables
		private PlayerPreferences.Prefs m_prefs;
		private bool m_initialized = false;

		private PlayerName m_playerName = new PlayerName("Player", String.Empty);

		private Dictionary<String, List<int>> m_levelScores = new Dictionary<String, List<int>>(32);

		private const int MAX_SCORE_COUNT = 10;
		#endregion
	}
}
