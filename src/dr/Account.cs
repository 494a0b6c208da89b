using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace dr
{
	/// <summary>
	/// The player's account: money, energy, batteries, level states, mission, daily bonus, daily
	/// challenge, special level, offers, purchases and settings. Read from the "account" prefs and
	/// the global params at creation; Save and SaveSettings write it back. Times are App.timeUTC.
	/// </summary>
	public class Account
	{
		#region Inspector wrappers

		public class InspectorAccount : MonoBehaviour {}
		public class InspectorBackpack : MonoBehaviour {}
		public class InspectorDailyChallenge : MonoBehaviour {}
		public class InspectorSpecialLevels : MonoBehaviour {}
		public class InspectorSpecialOffers : MonoBehaviour {}
		public class InspectorWatchRewards : MonoBehaviour {}

		#endregion

		#region Nested types

		/// <summary>
		/// A level on the map. Open: shown, not playable yet; New: just opened; Played: opened and
		/// seen; Dead: lost; Completed: won; CompletedClosed: won and the level after it won too.
		/// </summary>
		public class LevelState
		{
			public enum State
			{
				New,
				Open,
				Played,
				Dead,
				Completed,
				CompletedClosed
			}

			public LevelState(State state, GameObject level)
			{
				this.state = state;
				this.level = level;
			}

			public State		state;
			/// <summary>The level prefab (holds a LevelDesc).</summary>
			public GameObject	level;
		}

		/// <summary>
		/// Player settings; account.settings gives a copy, assign it back to change them.
		/// </summary>
		[Serializable]
		public class Settings
		{
			/// <summary>The map's scroll position and the levels already shown on it.</summary>
			[Serializable]
			public class MapSettings
			{
				public UID[]	levels = new UID[0];
				public bool		hasData;
				public float	x;
				public float	y;
			}

			public bool			introShown;
			public bool			tutorialShown;
			public bool			swipeToTurn;
			public int			readNewsCount;
			public int			readFacebookCount;
			public MapSettings	map = new MapSettings();
		}

		#endregion

		#region Creation and saving

		/// <summary>Reads the account from the "account" prefs (a new account starts in the initial state) and raises a due daily bonus.</summary>
		public Account()
		{
			m_prefs = App.prefs.GetPrefs("account");

			string purchases = m_prefs.GetString("purchases");
			if(!string.IsNullOrEmpty(purchases))
				m_purchases = JsonConvert.DeserializeObject<List<string>>(purchases);

			m_settings = m_prefs.GetString("settings");
			if(string.IsNullOrEmpty(m_settings))
				m_settings = JsonConvert.SerializeObject(new Settings());

			if(m_prefs.GetBool("saved"))
				Load();
			else
				SetInitialProgress();
			UpdateDailyBonus();
		}

		/// <summary>Writes the progress (all but the settings) to the prefs and saves them as a new version.</summary>
		public void Save()
		{
			m_prefs.SetBool(true, "saved");
			m_prefs.SetMoney(m_money, "money");
			m_prefs.SetInt(m_energy, "energy");
			m_prefs.SetTime(m_energyTime, "energyTime");
			m_prefs.SetInt(m_batteries, "batteries");
			foreach(LevelState state in m_levels)
				m_prefs.SetInt((int)state.state, "level", LevelID(state));
			m_prefs.SetInt(m_mission.rank, "mission", "rank");
			m_prefs.SetBool(m_mission.missionCompleteShown, "mission", "shown");
			m_prefs.SetString(m_lastCompleteLevelID, "lastCompleteLevelID");
			m_prefs.SetTime(m_dailyBonusTime, "dailyBonus", "time");
			m_prefs.SetInt(m_dailyBonusDay, "dailyBonus", "day");
			m_prefs.SetTime(m_dailyChallengeTime, "dailyChallenge", "time");
			m_prefs.SetTime(m_specialLevelTime, "specialLevel", "time");
			m_prefs.SetString(m_offerShownID, "offer", "shownID");
			m_prefs.SetTime(m_offerEndTime, "offer", "endTime");
			m_prefs.SetString(JsonConvert.SerializeObject(m_purchases), "purchases");
			App.prefs.SaveAsNewVersion();
		}

		/// <summary>Writes the settings to the prefs and saves them (with what dr.Sound put in the local prefs).</summary>
		public void SaveSettings()
		{
			m_prefs.SetString(m_settings, "settings");
			App.prefs.Save();
		}

		/// <summary>Puts the progress back to the initial state and saves it; purchases and settings stay.</summary>
		public void ResetProgress()
		{
			SetInitialProgress();
			Save();
		}

		#endregion

		#region Settings

		public Settings settings
		{
			get { return JsonConvert.DeserializeObject<Settings>(m_settings); }
			set { m_settings = JsonConvert.SerializeObject(value); }
		}

		#endregion

		#region Money

		public Money money { get { return m_money; } }

		public void AddMoney(Money money)
		{
			m_money = new Money(m_money.cash + money.cash, m_money.coins + money.coins);
		}

		/// <summary>Debug: adds money as AddMoney does.</summary>
		public void DBG_AM(Money money)
		{
			AddMoney(money);
		}

		#endregion

		#region Energy and batteries

		public int energy { get { return m_energy; } }
		public int maxEnergy { get { return App.globalParams._MaxEnergy; } }

		/// <summary>Battery levels are dimmed at 0; each battery level played uses one.</summary>
		public int batteries { get { return m_batteries; } }

		/// <summary>Adds energy points, up to maxEnergy.</summary>
		public void ChargeEnergy(int points)
		{
			m_energy = Mathf.Min(maxEnergy, m_energy + points);
		}

		/// <summary>Refills one energy point per _EnergyMinutes since the last point, up to maxEnergy.</summary>
		public void UpdateEnergy()
		{
			DateTime now = App.timeUTC;
			if(m_energy >= maxEnergy)
			{
				m_energyTime = now;
				return;
			}
			int minutes = App.globalParams._EnergyMinutes;
			int points = (int)((now - m_energyTime).TotalMinutes / minutes);
			if(points <= 0)
				return;
			ChargeEnergy(points);
			m_energyTime = m_energyTime.AddMinutes(points * minutes);
		}

		#endregion

		#region Daily bonus

		public bool newDailyBonus { get { return m_newDailyBonus; } }

		/// <summary>Time left until the next calendar day (UTC).</summary>
		public TimeSpan nextDailyBonusTimeLeft { get { return App.timeUTC.Date.AddDays(1) - App.timeUTC; } }

		/// <summary>Index in _DailyBonuses of the bonus TakeDailyBonus pays: days in a row taken, 0 after a gap.</summary>
		int dailyBonusDay
		{
			get { return m_dailyBonusTime.Date == App.timeUTC.Date.AddDays(-1) ? m_dailyBonusDay + 1 : 0; }
		}

		/// <summary>Raises newDailyBonus when the bonus has not been taken this calendar day.</summary>
		public void UpdateDailyBonus()
		{
			if(m_dailyBonusTime.Date != App.timeUTC.Date)
				m_newDailyBonus = true;
		}

		/// <summary>Pays the money of the day's dr.DailyBonus, clears newDailyBonus and saves.</summary>
		public void TakeDailyBonus()
		{
			if(!m_newDailyBonus)
				return;
			m_dailyBonusDay = dailyBonusDay;
			DailyBonus[] bonuses = App.globalParams._DailyBonuses;
			if(bonuses != null && bonuses.Length > 0)
			{
				DailyBonus bonus = bonuses[Mathf.Min(m_dailyBonusDay, bonuses.Length - 1)];
				if(bonus)
					AddMoney(new Reward(bonus._Money).money);
			}
			m_dailyBonusTime = App.timeUTC;
			m_newDailyBonus = false;
			Save();
		}

		#endregion

		#region Daily challenge and special level

		/// <summary>A daily challenge level was completed this calendar day (as of DailyChallenge_Update).</summary>
		public bool isDailyChallengeComplete { get { return m_dailyChallengeComplete; } }

		/// <summary>The special level of the day, or null when there are none.</summary>
		public GameObject currentSpecialLevel { get { return m_currentSpecialLevel; } }

		/// <summary>Ready once the saved special level time has passed.</summary>
		public bool isSpecialLevelReady { get { return App.timeUTC >= m_specialLevelTime; } }

		public TimeSpan nextSpecialLevelTimeLeft { get { return TimeLeft(m_specialLevelTime); } }

		public void DailyChallenge_Update()
		{
			m_dailyChallengeComplete = m_dailyChallengeTime.Date == App.timeUTC.Date;
		}

		/// <summary>Picks the special level of the day: the special levels in turn, one a day.</summary>
		public void SpecialLevel_Update()
		{
			GameObject[] levels = App.globalParams._SpecialLevels;
			m_currentSpecialLevel = null;
			if(levels != null && levels.Length > 0)
				m_currentSpecialLevel = levels[(int)(App.timeUTC.Date - DateTime.MinValue).TotalDays % levels.Length];
		}

		#endregion

		#region Levels and mission

		/// <summary>The states of the global params' levels, in map order.</summary>
		public List<LevelState> levels { get { return m_levels; } }

		/// <summary>Id of the last completed level; empty when none.</summary>
		public string lastCompleteLevelID { get { return m_lastCompleteLevelID; } }

		public MissionState mission { get { return m_mission; } }

		/// <summary>The state of the level with that UID, or null.</summary>
		public LevelState GetLevelState(UID uid)
		{
			foreach(LevelState state in m_levels)
			{
				if(uid.Equals(new UID(LevelID(state))))
					return state;
			}
			return null;
		}

		/// <summary>A New level becomes Played: seen, still tappable, no longer marked new.</summary>
		public void DropNewLevelState(UID uid)
		{
			LevelState state = GetLevelState(uid);
			if(state != null && state.state == LevelState.State.New)
				state.state = LevelState.State.Played;
		}

		/// <summary>Pays the complete mission's reward, reports it and moves to the next mission and rank.</summary>
		public void CompleteMission()
		{
			if(!m_mission.complete)
				return;
			DR_STAT.OnMissionComplete(m_mission.rank);
			AddMoney(new Reward(m_mission.mission._Reward).money);
			m_mission = CreateMission(m_mission.rank + 1, false);
		}

		#endregion

		#region Offers, purchases and rate us

		/// <summary>The first special offer of the global params' shop items not purchased, or null.</summary>
		public ShopItemBase currentOffer
		{
			get {
				if(App.globalParams._ShopItems == null)
					return null;
				foreach(ShopItemBase item in App.globalParams._ShopItems)
				{
					SpecialOfferShopItem offer = item as SpecialOfferShopItem;
					if(offer && !IsProductPurchased(offer.inApp_productID))
						return offer;
				}
				return null;
			}
		}

		/// <summary>The current offer's window has been shown (SetCurrentOfferShown).</summary>
		public bool currentOfferShown
		{
			get {
				ShopItemBase offer = currentOffer;
				return offer && offer.inApp_productID == m_offerShownID;
			}
		}

		/// <summary>Time left of the offer timer.</summary>
		public TimeSpan currentOfferTime { get { return TimeLeft(m_offerEndTime); } }

		/// <summary>Asks the player to rate the game once a level has been completed.</summary>
		public bool promptRateUs { get { return !string.IsNullOrEmpty(m_lastCompleteLevelID); } }

		/// <summary>Starts the offer timer: the current offer's _TimerHours from now; saves.</summary>
		public void StartCurrentOfferTimer()
		{
			SpecialOfferShopItem offer = currentOffer as SpecialOfferShopItem;
			if(offer)
			{
				m_offerEndTime = App.timeUTC.AddHours(offer._TimerHours);
				Save();
			}
		}

		/// <summary>Records that the current offer's window has been shown; saves.</summary>
		public void SetCurrentOfferShown()
		{
			ShopItemBase offer = currentOffer;
			if(offer)
			{
				m_offerShownID = offer.inApp_productID;
				Save();
			}
		}

		/// <summary>Records a bought (or restored) store product.</summary>
		public void AddPurchase(string productID)
		{
			if(!m_purchases.Contains(productID))
				m_purchases.Add(productID);
		}

		public bool IsProductPurchased(string productID)
		{
			return m_purchases.Contains(productID);
		}

		/// <summary>Any store purchase removes the ads.</summary>
		public bool HasNoAdsItem()
		{
			return m_purchases.Count > 0;
		}

		/// <summary>True when a purchased in-app shop item unlocks that location.</summary>
		public bool HasLocation(UID uid)
		{
			if(App.globalParams._ShopItems == null)
				return false;
			foreach(ShopItemBase item in App.globalParams._ShopItems)
			{
				if(!item || !item.inApp || !IsProductPurchased(item.inApp_productID))
					continue;
				for(int i = 0; i < item.itemCount; ++i)
				{
					if(uid.Equals(item.GetItemUID(i)))
						return true;
				}
			}
			return false;
		}

		#endregion

		#region Private

		/// <summary>Initial money and batteries, full energy, the first level New and the rest Open, rank 0.</summary>
		void SetInitialProgress()
		{
			GlobalParams gp = App.globalParams;
			m_money = new Money(gp._InitialCash, gp._InitialCoins);
			m_energy = gp._MaxEnergy;
			m_energyTime = App.timeUTC;
			m_batteries = gp._InitialBatteries;
			m_lastCompleteLevelID = string.Empty;
			m_dailyBonusTime = DateTime.MinValue;
			m_dailyBonusDay = 0;
			m_dailyChallengeTime = DateTime.MinValue;
			m_specialLevelTime = DateTime.MinValue;
			m_offerShownID = string.Empty;
			m_offerEndTime = DateTime.MinValue;
			CreateLevels(false);
			m_mission = CreateMission(0, false);
		}

		void Load()
		{
			m_money = m_prefs.GetMoney("money");
			m_energy = m_prefs.GetInt("energy");
			m_energyTime = m_prefs.GetTime("energyTime");
			m_batteries = m_prefs.GetInt("batteries");
			m_lastCompleteLevelID = m_prefs.GetString("lastCompleteLevelID");
			m_dailyBonusTime = m_prefs.GetTime("dailyBonus", "time");
			m_dailyBonusDay = m_prefs.GetInt("dailyBonus", "day");
			m_dailyChallengeTime = m_prefs.GetTime("dailyChallenge", "time");
			m_specialLevelTime = m_prefs.GetTime("specialLevel", "time");
			m_offerShownID = m_prefs.GetString("offer", "shownID");
			m_offerEndTime = m_prefs.GetTime("offer", "endTime");
			CreateLevels(true);
			m_mission = CreateMission(m_prefs.GetInt("mission", "rank"), m_prefs.GetBool("mission", "shown"));
		}

		/// <summary>A state for every level of the global params: stored ones, else New for the first and Open.</summary>
		void CreateLevels(bool stored)
		{
			m_levels = new List<LevelState>();
			if(App.globalParams._Levels == null)
				return;
			foreach(GameObject level in App.globalParams._Levels)
			{
				LevelDesc desc = level ? level.GetComponent<LevelDesc>() : null;
				if(!desc)
					continue;
				LevelState.State state = m_levels.Count == 0 ? LevelState.State.New : LevelState.State.Open;
				if(stored && m_prefs.HasKey("level", desc._LevelID))
					state = (LevelState.State)m_prefs.GetInt("level", desc._LevelID);
				m_levels.Add(new LevelState(state, level));
			}
		}

		MissionState CreateMission(int rank, bool shown)
		{
			Mission[] missions = App.globalParams._Missions;
			Mission mission = missions != null && rank < missions.Length ? missions[rank] : null;
			return new MissionState(rank, mission, IsMissionComplete(mission), shown);
		}

		/// <summary>A mission is complete once its level is Completed or CompletedClosed.</summary>
		bool IsMissionComplete(Mission mission)
		{
			if(!mission || string.IsNullOrEmpty(mission._LevelID))
				return false;
			LevelState state = GetLevelState(new UID(mission._LevelID));
			return state != null && (state.state == LevelState.State.Completed || state.state == LevelState.State.CompletedClosed);
		}

		static string LevelID(LevelState state)
		{
			return state.level.GetComponent<LevelDesc>()._LevelID;
		}

		static TimeSpan TimeLeft(DateTime end)
		{
			TimeSpan left = end - App.timeUTC;
			return left > TimeSpan.Zero ? left : TimeSpan.Zero;
		}

		PlayerPreferences.Prefs m_prefs;
		string m_settings;
		Money m_money;
		int m_energy;
		DateTime m_energyTime;
		int m_batteries;
		List<LevelState> m_levels;
		MissionState m_mission;
		string m_lastCompleteLevelID;
		bool m_newDailyBonus;
		DateTime m_dailyBonusTime;
		int m_dailyBonusDay;
		bool m_dailyChallengeComplete;
		DateTime m_dailyChallengeTime;
		DateTime m_specialLevelTime;
		GameObject m_currentSpecialLevel;
		string m_offerShownID;
		DateTime m_offerEndTime;
		List<string> m_purchases = new List<string>();

		#endregion
	}
}
