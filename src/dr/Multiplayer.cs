using System;
using UnityEngine;

namespace dr
{
	/// <summary>
	/// The current tournament, as the game server describes it.
	/// </summary>
	public static class Multiplayer
	{
		public class Tournament
		{
			/// <summary>The tournament's level prefab, or null when the global params lack it.</summary>
			public GameObject level;
			/// <summary>Set when the player joins the tournament.</summary>
			public bool		joined;
			public bool		finalPrize;
			public bool		waitResults;
			public TimeSpan	timeLeft;
			public TimeSpan	resultsTimeLeft;

			/// <summary>Still running: time is left.</summary>
			public bool alive { get { return timeLeft > TimeSpan.Zero; } }

			public static implicit operator bool(Tournament tournament)
			{
				return tournament != null;
			}
		}

		public static void Init()
		{
			Reset();
		}

		/// <summary>Forgets the current tournament; ManualUpdate reads it again.</summary>
		public static void Reset()
		{
			m_info = null;
			m_current = null;
		}

		/// <summary>Follows the server's current tournament and counts its time down by App.timeUTC.</summary>
		public static void ManualUpdate()
		{
			GameServer_Azure.TournamentInfo info = GameServer_Azure.currentTournament;
			if(info != m_info)
			{
				m_info = info;
				m_infoTime = App.timeUTC;
				m_current = null;
				if(info != null)
				{
					m_current = new Tournament();
					m_current.level = App.globalParams.GetLevel(info.levelId);
				}
			}
			if(m_current)
			{
				TimeSpan left = TimeSpan.FromSeconds(m_info.timeLeftSeconds) - (App.timeUTC - m_infoTime);
				m_current.timeLeft = left > TimeSpan.Zero ? left : TimeSpan.Zero;
			}
		}

		/// <summary>The current tournament, or null when the server has none.</summary>
		public static Tournament GetCurrentTournament()
		{
			return m_current;
		}

		static GameServer_Azure.TournamentInfo m_info;
		static DateTime m_infoTime;
		static Tournament m_current;
	}
}
