/*
 * Adapts the Chartboost SDK to three ad interfaces: interstitials through IAdSystem, rewarded
 * videos keyed by zone name through IRewardedVideoAdSystem, and a more-app interface whose methods
 * return false or zero. Init loads an AdParams asset and the SDK prefab from Resources, subscribes
 * to SDK events, registers the zones and caches their videos. The interface methods with an
 * initialized check return false, zero or empty until Init completes. All state is static, so
 * every instance shares one zone table, the reward counters, the video flag and the dismissal
 * callback. SDK callbacks drive the rest: display marks the video and mutes music, completion
 * credits a zone, and dismissal restores music and recaches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dr;
using ChartboostSDK;

namespace pellavel.ads
{
public class Chartboost : IAdSystem, IMoreAppAd, IRewardedVideoAdSystem
{
	/// <summary>
	/// Returns early without setting m_initialized if the Chartboost asset or the SDK prefab is
	/// missing. Because the guard is static, Init on a second instance does nothing and does not
	/// store its callback.
	/// </summary>
	public void Init(OnDismissAds dismissCallback, bool testMode, bool enableLogging)
	{
		if (m_initialized)
			return;

		var _params = Resources.Load<AdParams>("Core/Ads/Chartboost");
		if (!_params)
			return;

		m_dismissCallback = dismissCallback;
		CBSettings.enableLogging(enableLogging);

		var _prefab = Resources.Load<global::ChartboostSDK.Chartboost>("Core/Chartboost");
		if (!_prefab) {
			dri.App.Error("unable to load Chartboost object prefab");
			return;
		}

		UnityEngine.Object.Instantiate(_prefab);
		
		global::ChartboostSDK.Chartboost.didDismissInterstitial += OnDismissInterstitial;
		global::ChartboostSDK.Chartboost.didCompleteRewardedVideo += OnCompleteRewardedVideo;
		global::ChartboostSDK.Chartboost.didDismissRewardedVideo += OnDismissRewardedVideo;
		global::ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += OnFailToLoadRewardedVideo;
		global::ChartboostSDK.Chartboost.willDisplayVideo += OnWillDisplayVideo;
		global::ChartboostSDK.Chartboost.shouldDisplayRewardedVideo += OnShouldDisplayRewardedVideo;

		VideoZone[] _zones = _params.GetZones();
		// Dictionary.Add throws if two zones share a name, which ends Init before m_initialized is
		// set.
		for (int i = 0; i < _zones.Length; i++) {
			m_videoRewards.Add(_zones[i].name, 0);
			m_zones.Add(_zones[i].name, _zones[i]);
		}

		CacheVideos();

		m_initialized = true;
	}

	//
	//	IMoreAppAd
	//
	int IMoreAppAd.GetMoreAppBadges(AdPlace adPlace)
	{
		return 0;
	}

	bool IMoreAppAd.MoreAppAvailableWhenZero(AdPlace adPlace)
	{
		return false;
	}

	bool IMoreAppAd.LoadMoreApp(AdPlace adPlace)
	{
		return false;
	}

	bool IMoreAppAd.ShowMoreApp(AdPlace adPlace)
	{
		return false;
	}

	//
	//	IAdSystem
	//
	bool IAdSystem.LoadAd(AdPlace adPlace)
	{
		if (m_initialized == false)
			return false;
		
		// Reports success as soon as caching is requested. Whether the interstitial arrived is
		// checked later in ShowAd.
		global::ChartboostSDK.Chartboost.cacheInterstitial(GetCBLocation(adPlace));

		return true;
	}

	bool IAdSystem.ShowAd(AdPlace adPlace)
	{
		if (m_initialized == false)
			return false;

		CBLocation _location = GetCBLocation(adPlace);
		// Nothing shows, and no dismissal comes, without a cached interstitial.
		if (!global::ChartboostSDK.Chartboost.hasInterstitial(_location))
			return false;
		global::ChartboostSDK.Chartboost.showInterstitial(_location);

		// The caller's showing state is cleared later, when the SDK's dismiss event reaches
		// OnDismissInterstitial.
		return true;
	}

	//
	//	IRewardedVideoAdSystem
	//
	bool IRewardedVideoAdSystem.onVideo { get { return m_onVideo; } }

	bool IRewardedVideoAdSystem.IsVideoAvailable(string zone)
	{
		if (m_initialized == false)
			return false;

		VideoZone _zone = GetZone(zone);
		if (!_zone) return false;

		// The caller's string is the zone name, but the SDK is queried with the zone's ID used as
		// a location name.
		return global::ChartboostSDK.Chartboost.hasRewardedVideo(GetCBLocation(_zone.id));
	}

	int IRewardedVideoAdSystem.GetVideoReward(string zone)
	{
		if (m_initialized == false || !m_videoRewards.ContainsKey(zone))
			return 0;

		// Counts the videos completed for this zone since the last DropVideoReward.
		return m_videoRewards[zone];
	}

	void IRewardedVideoAdSystem.DropVideoReward(string zone)
	{
		if (m_initialized == false || !m_videoRewards.ContainsKey(zone))
			return;

		m_videoRewards[zone] = 0;
	}

	string IRewardedVideoAdSystem.GetVideoRewardCurrencyName(string zone)
	{
		if (m_initialized == false)
			return string.Empty;

		VideoZone _zone = GetZone(zone);
		if (!_zone) return string.Empty;

		return _zone.currency;
	}

	int IRewardedVideoAdSystem.GetVideoRewardAmount(string zone)
	{
		if (m_initialized == false)
			return 0;

		VideoZone _zone = GetZone(zone);
		if (!_zone) return 0;

		// Every configured zone is worth one unit here, and the SDK's reward argument is not used.
		return 1;
	}

	bool IRewardedVideoAdSystem.ShowRewardedVideo(string zone)
	{
		// Refuses while a video is on screen. m_onVideo is set by the display callbacks, not by
		// this method.
		if (m_initialized == false || m_onVideo == true)
			return false;

		VideoZone _zone = GetZone(zone);
		if (!_zone) return false;

		global::ChartboostSDK.Chartboost.showRewardedVideo(GetCBLocation(_zone.id));

		return true;
	}

	public void OnPause(bool pause)
	{
	}

	public void ManualUpdate()
	{
	}

	/// <summary>
	/// Returns null for an unknown name, which every caller treats as unavailable.
	/// </summary>
	static VideoZone GetZone(string name)
	{
		VideoZone _zone;
		m_zones.TryGetValue(name, out _zone);
		return _zone;
	}

	/// <summary>
	/// Tutorial places and IAPCancelled use named custom locations, and any unlisted place falls
	/// back to Default.
	/// </summary>
	CBLocation GetCBLocation(AdPlace adPlace)
	{
		switch (adPlace) {
			case AdPlace.AppLaunch:		return CBLocation.Startup;
			case AdPlace.AppResume:		return CBLocation.Pause;

			case AdPlace.ReturnToMap:	return CBLocation.GameScreen;
			case AdPlace.LevelComplete:	return CBLocation.LevelComplete;

			case AdPlace.TutorialStart:	return CBLocation.locationFromName("TutorialStart");
			case AdPlace.TutorialEnd:	return CBLocation.locationFromName("TutorialEnd");
			case AdPlace.TutorialSkip:	return CBLocation.locationFromName("TutorialSkip");

			case AdPlace.ShopOpen:		return CBLocation.ItemStore;
			case AdPlace.BankOpen:		return CBLocation.IAPStore;
			case AdPlace.IAPCancelled:	return CBLocation.locationFromName("IAPCancelled");
			case AdPlace.Options:		return CBLocation.Settings;
		}

		return CBLocation.Default;
	}

	CBLocation GetCBLocation(string zone)
	{
		return CBLocation.locationFromName(zone);
	}

	void CacheVideos()
	{
		foreach (KeyValuePair<string, VideoZone> _kvp in m_zones) {
			global::ChartboostSDK.Chartboost.cacheRewardedVideo(GetCBLocation(_kvp.Value.id));
		}
	}

	void OnDismissInterstitial(CBLocation location)
	{
		if (m_dismissCallback != null) {
			m_dismissCallback();
		}
	}

	/// <summary>
	/// Credits only the first zone whose ID equals the location's string. A location with no
	/// matching zone credits nothing.
	/// </summary>
	void OnCompleteRewardedVideo (CBLocation location, int reward)
	{
		string _location = location.ToString();
		foreach (KeyValuePair<string, VideoZone> _kvp in m_zones) {
			VideoZone _zone = _kvp.Value;
			if (_zone.id != _location)
				continue;
			
			m_videoRewards[_zone.name]++;
			break;
		}
	}

	void OnDismissRewardedVideo (CBLocation location)
	{
		m_onVideo = false;
		// Restores the music setting saved in OnWillDisplayVideo, then recaches every zone so the
		// next video can be ready.
		dr.Sound.musicEnabled = m_musicEnabled;

		CacheVideos();
	}

	void OnFailToLoadRewardedVideo (CBLocation location, CBImpressionError error)
	{
		DR_LOG.Log ("Chartboost: OnFailToLoadRewardedVideo: location=" + location + " error=" + error);
	}

	bool OnShouldDisplayRewardedVideo(CBLocation location)
	{
		// Always allows the display and marks a video as showing before it appears.
		m_onVideo = true;
		return true;
	}

	/// Called before the video controller is about to be shown.
	void OnWillDisplayVideo(CBLocation location)
	{
		m_onVideo		= true;
		// The setting is saved before muting so dismissal can restore it. If this event never
		// fires, dismissal restores whatever was stored last, which starts as false.
		m_musicEnabled	= dr.Sound.musicEnabled;
		dr.Sound.musicEnabled = false;
	}

	static OnDismissAds m_dismissCallback;

	static bool m_initialized = false;
	static bool m_onVideo = false;
	static bool m_musicEnabled = false;

	static Dictionary<string, VideoZone> m_zones			= new Dictionary<string, VideoZone>();
	static Dictionary<string, int> m_videoRewards			= new Dictionary<string, int>();
};
};
