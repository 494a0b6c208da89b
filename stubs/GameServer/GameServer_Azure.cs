// Stand-in for the game's server (an Azure mobile back end): keeps scores, opponents, auth and uploaded game data in memory.
using System.Collections.Generic;

namespace dr
{
	/// <summary>
	/// The game server, kept in memory for this process. Every call takes effect at once; nothing is sent
	/// over the network.
	/// </summary>
	public static class GameServer_Azure
	{
		#region tournament data
		/// <summary>A running tournament as the server describes it.</summary>
		public sealed class TournamentInfo
		{
			/// <summary>The tournament's id.</summary>
			public string id;

			/// <summary>The id of the level it is played on.</summary>
			public string levelId;

			/// <summary>Seconds left until it ends, as of when the server answered.</summary>
			public double timeLeftSeconds;

			public TournamentInfo(string id, string levelId, double timeLeftSeconds)
			{
				this.id = id;
				this.levelId = levelId;
				this.timeLeftSeconds = timeLeftSeconds;
			}
		}

		/// <summary>The running tournament, or null when there is none (the default; only a test sets one).</summary>
		public static TournamentInfo currentTournament = null;
		#endregion

		#region state
		/// <summary>True once Init has been called.</summary>
		public static bool initialized { get { return m_apiName != null; } }

		/// <summary>The api name given to Init, or null before it.</summary>
		public static string apiName { get { return m_apiName; } }

		/// <summary>True between OnPause(true) and OnPause(false).</summary>
		public static bool paused { get { return m_paused; } }

		/// <summary>The auth provider given to SetAuth (e.g. "facebook"), or null before it.</summary>
		public static string authProvider { get { return m_authProvider; } }

		/// <summary>The provider's access token given to SetAuth, or null before it.</summary>
		public static string authToken { get { return m_authToken; } }

		/// <summary>True once SetAuth was given a provider and a non-empty token.</summary>
		public static bool authorized { get { return !string.IsNullOrEmpty(m_authProvider) && !string.IsNullOrEmpty(m_authToken); } }

		/// <summary>The opponents' ids given to SetOpponents; empty before it.</summary>
		public static string[] opponents { get { return (string[])m_opponents.Clone(); } }

		/// <summary>The last game data uploaded with SendGameData, or null before any.</summary>
		public static string gameData { get { return m_gameData; } }

		/// <summary>How many times SendGameData was called.</summary>
		public static int gameDataSendCount { get { return m_gameDataSendCount; } }
		#endregion

		#region calls
		/// <summary>Connects to the named server api.</summary>
		public static void Init(string apiName)
		{
			m_apiName = apiName ?? string.Empty;
		}

		/// <summary>Per-frame work; the in-memory server has none.</summary>
		public static void ManualUpdate()
		{
		}

		/// <summary>The app was paused (true) or resumed (false).</summary>
		public static void OnPause(bool pause)
		{
			m_paused = pause;
		}

		/// <summary>Signs in with a social provider's access token.</summary>
		public static void SetAuth(string provider, string token)
		{
			m_authProvider = provider;
			m_authToken = token;
		}

		/// <summary>Sets the ids of the player's opponents (social friends).</summary>
		public static void SetOpponents(string[] ids)
		{
			m_opponents = (ids == null) ? new string[0] : (string[])ids.Clone();
		}

		/// <summary>Stores the player's score for the level, replacing the one stored before.</summary>
		public static void SetScore(string levelId, int score)
		{
			if (levelId == null)
				return;
			m_scores[levelId] = score;
		}

		/// <summary>The player's stored score for the level, or -1 when none was set.</summary>
		public static int GetScore(string levelId)
		{
			int score;
			if (levelId == null || !m_scores.TryGetValue(levelId, out score))
				return -1;
			return score;
		}

		/// <summary>Uploads the player's game data; the server keeps the last one.</summary>
		public static void SendGameData(string data)
		{
			m_gameData = data;
			m_gameDataSendCount++;
		}
		#endregion

		#region fields
		private static string m_apiName = null;
		private static bool m_paused = false;
		private static string m_authProvider = null;
		private static string m_authToken = null;
		private static string[] m_opponents = new string[0];
		private static readonly Dictionary<string, int> m_scores = new Dictionary<string, int>();
		private static string m_gameData = null;
		private static int m_gameDataSendCount = 0;
		#endregion
	}
}
