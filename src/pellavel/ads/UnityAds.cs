/*
 * Adapts the Unity Ads SDK to the program's rewarded-video and placement-ad interfaces. Init loads
 * zone definitions from a Resources asset, indexes them by zone name and initializes the SDK once.
 * Every other member returns false, zero or empty until that succeeds. Rewards are counted per
 * zone name: a finished video adds one, GetVideoReward reads the count and DropVideoReward clears
 * it. All state is static, so every instance shares the zones, the counts and the dismiss
 * callback.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;

namespace pellavel.ads
{
	public class UnityAds : IRewardedVideoAdSystem, IAdSystem
	{
		private static OnDismissAds m_dismissCallback = null;
		private static Dictionary<string, VideoZone> m_zones = new Dictionary<string, VideoZone>();
		private static Dictionary<string, int> m_videoRewards = new Dictionary<string, int>();
		
		/// <summary>
		/// Set only at the end of a successful Init. Later Init calls therefore return before
		/// adding to the dictionaries again.
		/// </summary>
		private static bool m_initialized = false;
		
#region IRewardedVideo

        public void Init(OnDismissAds dismissCallback, bool testMode, bool enableLogging)
        {
			if( m_initialized )
				return;
			
			// An unsupported platform or a missing asset leaves the class uninitialized, so every
			// query returns its empty answer.
			if( !Advertisement.isSupported )
				return;
			
			AdParams adData = Resources.Load<AdParams>("Core/Ads/UnityAds");
			
			if( !adData )
				return;
			
			m_dismissCallback = dismissCallback;
			
			VideoZone[] zones = adData.GetZones();
			
			string[] zoneIds = new string[zones.Length];
			
			for( int i = 0; i < zones.Length; ++i ) {
				zoneIds[i] = zones[i].id;
				
				// Add throws if two zones share a name, which leaves Init unfinished and
				// m_initialized false.
				m_videoRewards.Add(zones[i].name, 0);
				m_zones.Add(zones[i].name, zones[i]);
			}
			
			Advertisement.debugMode = enableLogging;
			
			Advertisement.Initialize(adData.appID, testMode);
			
			m_initialized = true;
		}
		
		bool IRewardedVideoAdSystem.onVideo
		{
			get { return m_initialized ? Advertisement.isShowing : false; }
		}
		
		bool IRewardedVideoAdSystem.IsVideoAvailable(string reward)
		{
			if( !m_initialized )
				return false;
			
			VideoZone zone = GetZone(reward);
			
			if( !zone )
				return false;
			
			return Advertisement.IsReady(zone.id);
		}
		
		int IRewardedVideoAdSystem.GetVideoReward(string reward)
		{
			if( !m_initialized )
				return 0;
			
			if( !m_videoRewards.ContainsKey(reward) )
				return 0;
			
			return m_videoRewards[reward];
		}
		
        void IRewardedVideoAdSystem.DropVideoReward(string reward)
        {
			if( !m_initialized )
				return;
			
			if( !m_videoRewards.ContainsKey(reward) )
				return;
			
			m_videoRewards[reward] = 0;	
		}
		
		string IRewardedVideoAdSystem.GetVideoRewardCurrencyName(string reward)
		{
			if( !m_initialized )
				return string.Empty;
			
			VideoZone zone = GetZone(reward);
			
			if( !zone )
				return string.Empty;
			
			return zone.currency;
		}
		
		/// <summary>
		/// A known zone always reports an amount of 1. The earned count is kept separately in
		/// m_videoRewards.
		/// </summary>
		int IRewardedVideoAdSystem.GetVideoRewardAmount(string reward)
		{
			if( !m_initialized )
				return 0;
			
			VideoZone zone = GetZone(reward);
			
			return zone ? 1 : 0;
		}
		
		bool IRewardedVideoAdSystem.ShowRewardedVideo(string reward)
		{
			
			if( !m_initialized )
				return false;
			
			// Refuses to show while any ad is already on screen.
			if( Advertisement.isShowing )
				return false;
			
			VideoZone vz = GetZone(reward);
			if( !vz )
				return false;
			
			if( !Advertisement.IsReady(vz.id) )
				return false;
			
			Advertisement.Show(vz.id, new ShowOptions()
            {
                resultCallback = results =>
                {
                    // Only a Finished result credits the zone. Skipped or failed views still fire
                    // the dismiss callback.
                    if (results == UnityEngine.Advertisements.ShowResult.Finished)
                    {
						m_videoRewards[vz.name]++;
					}
					
					if( m_dismissCallback != null )
						m_dismissCallback();
				}
			});
			
			return true;
		}
		
#endregion
		
#region IAdSystem
		
		/// <summary>
		/// Loads nothing itself; it only reports whether Init succeeded.
		/// </summary>
		bool IAdSystem.LoadAd(AdPlace adPlace)
		{
			if( !m_initialized )
				return false;
			
			return true;
		}
		
		bool IAdSystem.ShowAd(AdPlace adPlace)
		{
			if( !m_initialized )
				return false;
			
			// Placement ads use the AdPlace name as the SDK placement id, with no zone lookup.
			string placeName = GetAdPlace(adPlace);
			
			if( !Advertisement.IsReady(placeName) )
				return false;
			
			Advertisement.Show(placeName, new ShowOptions()
            {
                resultCallback = results =>
                {
					if( m_dismissCallback != null )
						m_dismissCallback();
				}
			});
			
			return true;
		}
		
        /// <summary>
        /// Left empty: pausing and per-frame updates do nothing for this backend.
        /// </summary>
        public void OnPause(bool pause)
		{
		}
        public void ManualUpdate()
		{
		}
		
#endregion
		
		/// <summary>
		/// Returns null for an unknown name, because TryGetValue sets the out value to its default.
		/// </summary>
		static private VideoZone GetZone(string name)
		{
			VideoZone vz;
			m_zones.TryGetValue(name, out vz);
			return vz;
		}
		
		static private string GetAdPlace(AdPlace adPlace)
		{
			string r = adPlace.ToString();
			// Lowercases only the first character. For example, a value named MainMenu becomes
			// "mainMenu".
			return r.ToLower()[0] + r.Substring(1);
		}
		
	}
}
