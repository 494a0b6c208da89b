using System;
using System.Collections.Generic;
using UnityEngine;
using dri;
using dr;
using pellavel.ads;

namespace pellavel.ads
{
public static class AdManager
{
	public static void Init()
	{
		if (m_initialized)
			return;

		AdParams _params = LoadAdParams();
		if (_params == null)
			_params = new AdParams();

		m_goodExperience = _params.adsGoodExp;
		for (int i = 0; i < m_adProbs.Length && i < _params.adsProb.Length; i++) {
			m_adProbs[i] = _params.adsProb[i];
		}

		m_testMode = Debug.isDebugBuild;
		var _enableLogging = Debug.isDebugBuild;

		m_adSystem = CreateAdSystem(_params.GetAdSystemName());
		if (m_adSystem != null)
			m_adSystem.Init(OnDismissAds, m_testMode, _enableLogging);

		foreach (var _priority in _params.moreAppPriority) {

			if (_priority.priority <= 0)
				continue;

			IMoreAppAd _adSystem = CreateMoreAppAd(_priority.adName);
			if (_adSystem == null)
				continue;

			_adSystem.Init(OnDismissAds, m_testMode, _enableLogging);
			m_moreApps.Add(_adSystem);
		}

		foreach (var _priority in _params.rewardedVideoPriority) {

			if (_priority.priority <= 0)
				continue;

			IRewardedVideoAdSystem _adSystem = CreateRewardedVideoAdSystem(_priority.adName);
			if (_adSystem == null)
				continue;

			_adSystem.Init(OnDismissAds, m_testMode, _enableLogging);
			m_videoSystems.Add(_adSystem);
		}

		m_initialized = true;
	}

	static IAdSystem CreateAdSystem(string adSystemName)
	{
		switch (adSystemName) {
			case "chartboost": return new Chartboost();
			case "unityAds": return new UnityAds();
		}
		return null;
	}

	static IMoreAppAd CreateMoreAppAd(string adSystemName)
	{
		switch (adSystemName) {
			case "chartboost": return new Chartboost();
		}
		return null;
	}

	static IRewardedVideoAdSystem CreateRewardedVideoAdSystem(string adSystemName)
	{
		switch (adSystemName) {
			case "chartboost": return new Chartboost();
			case "unityAds": return new UnityAds();
		}
		return null;
	}

	public static bool moreAppsAvailable { get { return false; } }

	static bool ChooseMoreApp(AdPlace adPlace)
	{
		if (m_initialized == false || m_moreApps.Count == 0)
			return false;

		var _place = (int)adPlace;

		m_currentMoreApps[_place] = m_moreApps[0];
		foreach (var _ad in m_moreApps) {
			if (_ad.GetMoreAppBadges(adPlace) != 0) {
				m_currentMoreApps[_place] = _ad;
				return true;
			}
		}

		foreach (var _ad in m_moreApps) {
			if (_ad.MoreAppAvailableWhenZero(adPlace)) {
				m_currentMoreApps[_place] = _ad;
				return true;
			}
		}

		return false;
	}

	public static int GetMoreAppBadges(AdPlace adPlace)
	{
		if (m_initialized == false)
			return 0;

		IMoreAppAd _ad = m_currentMoreApps[(int)adPlace];
		return (_ad != null) ? _ad.GetMoreAppBadges(adPlace) : 0;
	}

	public static bool MoreAppAvailableWhenZero(AdPlace adPlace)
	{
		if (m_initialized == false)
			return false;

		IMoreAppAd _ad = m_currentMoreApps[(int)adPlace];
		return (_ad != null) ? _ad.MoreAppAvailableWhenZero(adPlace) : false;
	}

	public static bool LoadMoreApp(AdPlace adPlace)
	{
		if (m_initialized == false)
			return false;

		if (ChooseMoreApp(adPlace) == false)
			return false;

		IMoreAppAd _ad = m_currentMoreApps[(int)adPlace];
		return ((_ad != null) && _ad.LoadMoreApp(adPlace));
	}

	public static bool ShowMoreApp(AdPlace adPlace)
	{
		if (m_initialized == false)
			return false;

		IMoreAppAd _ad = m_currentMoreApps[(int)adPlace];
		return ((_ad != null) && _ad.ShowMoreApp(adPlace));
	}

	//
	//	app launch
	//
	public static bool LoadAppLaunch()
	{
		return LoadAd(AdPlace.AppLaunch);
	}

	public static bool ShowAppLaunch()
	{
		return ShowAd(AdPlace.AppLaunch);
	}

	//
	//	app resume
	//
	public static bool LoadAppResume()
	{
		return LoadAd(AdPlace.AppResume);
	}

	public static bool ShowAppResume()
	{
		return ShowAd(AdPlace.AppResume);
	}

	//
	//	return to map
	//
	public static bool LoadReturnToMap()
	{
		return LoadAd(AdPlace.ReturnToMap);
	}

	public static bool ShowReturnToMap()
	{
		return ShowAd(AdPlace.ReturnToMap);
	}

	//
	//	level complete
	//
	public static bool LoadLevelComplete()
	{
		return LoadAd(AdPlace.LevelComplete);
	}

	public static bool ShowLevelComplete()
	{
		return ShowAd(AdPlace.LevelComplete);
	}

	//
	//	tutorial
	//
	public static bool LoadTutorialStart()
	{
		return LoadAd(AdPlace.TutorialStart);
	}

	public static bool ShowTutorialStart()
	{
		return ShowAd(AdPlace.TutorialStart);
	}

	public static bool LoadTutorialSkip()
	{
		return LoadAd(AdPlace.TutorialSkip);
	}

	public static bool ShowTutorialSkip()
	{
		return ShowAd(AdPlace.TutorialSkip);
	}

	public static bool LoadTutorialEnd()
	{
		return LoadAd(AdPlace.TutorialEnd);
	}

	public static bool ShowTutorialEnd()
	{
		return ShowAd(AdPlace.TutorialEnd);
	}

	//
	//	video rewards
	//
	static bool ChooseRewardedVideoSystem(string reward)
	{
		if (m_initialized == false || m_videoSystems.Count == 0)
			return false;

		if (!m_currentVideoSystems.ContainsKey(reward))
			m_currentVideoSystems.Add(reward, null);

		foreach (var _ad in m_videoSystems) {
			if (_ad.IsVideoAvailable(reward)) {
				m_currentVideoSystems[reward] = _ad;
				return true;
			}
		}

		return false;
	}

	public static bool isRewardedVideoSupported { get { return ( m_videoSystems.Count != 0); } }
	public static bool onVideo {
		get {
			if (!m_initialized)
				return false;
			foreach (IRewardedVideoAdSystem _system in m_videoSystems) {
				if (_system.onVideo == true)
					return true;
			}

			return false;
		}
	}

	public static bool IsVideoAvailable(string reward)
	{
		if (m_initialized == false)
			return false;

		if (ChooseRewardedVideoSystem(reward) == false)
			return false;

		IRewardedVideoAdSystem _ad = m_currentVideoSystems[reward];
		return ((_ad != null) && _ad.IsVideoAvailable(reward));
	}

	public static int GetVideoReward(string reward)
	{
		if (m_initialized == false)
			return 0;

		int _videoReward = 0;
		foreach (IRewardedVideoAdSystem _adSystem in m_videoSystems) {
			_videoReward += _adSystem.GetVideoReward(reward);
		}

		return _videoReward;
	}

	public static void DropVideoReward(string reward)
	{
		if (m_initialized == false)
			return;
		foreach (IRewardedVideoAdSystem _adSystem in m_videoSystems) {
			_adSystem.DropVideoReward(reward);
		}
	}

	public static string GetVideoRewardCurrencyName(string reward)
	{
		if (m_initialized == false)
			return string.Empty;

		IRewardedVideoAdSystem _ad;
		if (!m_currentVideoSystems.TryGetValue(reward, out _ad))
			return string.Empty;

		return (_ad != null) ? _ad.GetVideoRewardCurrencyName(reward) : string.Empty;
	}

	public static int GetVideoRewardAmount(string reward)
	{
		if (m_initialized == false)
			return 0;

		IRewardedVideoAdSystem _ad;
		if (!m_currentVideoSystems.TryGetValue(reward, out _ad))
			return 0;

		return (_ad != null) ? _ad.GetVideoRewardAmount(reward) : 0;
	}

	public static bool ShowRewardedVideo(string reward)
	{
		if (m_initialized == false)
			return false;

		IRewardedVideoAdSystem _ad;
		if (!m_currentVideoSystems.TryGetValue(reward, out _ad))
			return false;

		return (_ad != null) && _ad.ShowRewardedVideo(reward);
	}

	public static void SetExperience(int value)
	{
		m_hasGoodExperience = value >= m_goodExperience;
	}

	public static void OnPause(bool pause)
	{
		foreach (IRewardedVideoAdSystem _system in m_videoSystems) {
			_system.OnPause (pause);
		}
	}

	public static void ManualUpdate()
	{
		foreach (IRewardedVideoAdSystem _system in m_videoSystems) {
			_system.ManualUpdate ();
		}
	}

	static bool LoadAd(AdPlace adPlace)
	{
		if (m_initialized == false || m_adSystem == null)
			return false;

		if (m_adPlaces[(int)adPlace])
			return true;

		if (m_onShowingAd)
			return false;

		if (ShouldLoadAds(adPlace) == false)
			return false;

		bool _loaded = m_adSystem.LoadAd(adPlace);
		m_adPlaces[(int)adPlace] = _loaded;
		return _loaded;
	}

	static bool ShowAd(AdPlace adPlace)
	{
		if (m_initialized == false || m_adSystem == null)
			return false;

		if (m_adPlaces[(int)adPlace] == false)	// not loaded
			return false;

		var _time = dri.App.realTime;

		if (m_testMode == false) {
			if ((m_lastAdsTime + MID_ADS_TIME) > _time)
				return false;
		}

		if (m_onShowingAd)
			return false;

		if (ShouldShowAds(adPlace) == false)
			return false;

		m_adPlaces[(int)adPlace] = false;

		bool _showing = m_adSystem.ShowAd(adPlace);
		m_onShowingAd = _showing;
		m_lastAdsTime = _time;

		return _showing;
	}

	static void OnDismissAds()
	{
		m_onShowingAd = false;
	}

	static bool ShouldLoadAds(AdPlace adPlace)
	{
		if (noAds)
			return false;

		switch (adPlace) {
			case AdPlace.TutorialStart:
			case AdPlace.TutorialEnd:
			case AdPlace.TutorialSkip:
			break;
			default:
			if (m_hasGoodExperience == false)
				return false;
			break;
		}

		float _prob	= m_adProbs[(int)adPlace];
		if (_prob <= 0)
			return false;

		return (Rand.value <= _prob);
	}

	static bool ShouldShowAds(AdPlace adPlace)
	{
		if (noAds)
			return false;

		switch (adPlace) {
			case AdPlace.TutorialStart:
			case AdPlace.TutorialEnd:
			case AdPlace.TutorialSkip:
			break;
			default:
			if (m_hasGoodExperience == false)
				return false;
			break;
		}

		return true;
	}

	public static void SetAdsParams(string jsonString)
	{
		if (string.IsNullOrEmpty(jsonString))
			return;

		var _params = LoadAdParams(jsonString);
		if (_params == null)
			return;

		PlayerPrefs.SetString("ads.params", jsonString);
		PlayerPrefs.Save();
	}

	static AdParams LoadAdParams()
	{
		string jsonString = PlayerPrefs.GetString("ads.params");

		if (string.IsNullOrEmpty(jsonString) == false) {
			var _adParams = LoadAdParams(jsonString);
			if (_adParams != null)
				return _adParams;
		}

		var _jsonAsset = Resources.Load<TextAsset>("Core/dr_data");

		if (_jsonAsset == null || string.IsNullOrEmpty(_jsonAsset.text))
			return null;

		jsonString = _jsonAsset.text;
		Resources.UnloadAsset(_jsonAsset);

		return LoadAdParams(jsonString);
	}

	static AdParams LoadAdParams(string jsonString)
	{
		try {
			JsonData _json = JsonData.ParseJson(jsonString);
			if (!_json) return null;

			JsonData _ads;
			if (!_json.GetObject("ads", out _ads)) return null;

			const string PROP_NAME = 
#if UNITY_IOS
				"ios";
#else
				"android";
			#endif
			JsonData _prop;
			if (!_ads.GetObject(PROP_NAME, out _prop)) return null;

			var _params = new AdParams();

			JsonData _json_ads;
			if (_prop.GetObject("ads", out _json_ads)) {
				_json_ads.GetInt("goodExp", out _params.adsGoodExp);

				JsonData _json_adsProb;
				if (_json_ads.GetArray("prob", out _json_adsProb)) {
					int i = 0;
					foreach (JsonValue _jv in _json_adsProb.GetArrayEnumerator()) {
						if (i >= _params.adsProb.Length)
							break;
						_jv.GetValue_Float(out _params.adsProb[i]);
						i++;
					}
				}

				JsonData _json_priorities;
				if (_json_ads.GetObject("priorities", out _json_priorities)) {
					foreach (JsonValue _jv in _json_priorities.GetObjectEnumerator()) {
						if (_jv.isPair == false)
							continue;

						var _priority = new AdParams.AdPriority();
						if (_jv.GetPairValue_Float(out _priority.priority) == false || _priority.priority <= 0)
							continue;
						
						_jv.GetPairKey(out _priority.adName);
						_params.adSystemsProb.Add(_priority);
					}
				}
			}

			JsonData _json_moreApp;
			if (_prop.GetObject("moreApp", out _json_moreApp)) {
				foreach (JsonValue _jv in _json_moreApp.GetObjectEnumerator()) {
					if (_jv.isPair == false)
						continue;

					var _priority = new AdParams.AdPriority();
					if (_jv.GetPairValue_Float(out _priority.priority) == false)
						continue;

					_jv.GetPairKey(out _priority.adName);
					_params.moreAppPriority.Add(_priority);
				}
			}

			JsonData _json_rewardedVideo;
			if (_prop.GetObject("rewardedVideo", out _json_rewardedVideo)) {
				foreach (JsonValue _jv in _json_rewardedVideo.GetObjectEnumerator()) {
					if (_jv.isPair == false)
						continue;

					var _priority = new AdParams.AdPriority();
					if (_jv.GetPairValue_Float(out _priority.priority) == false)
						continue;

					_jv.GetPairKey(out _priority.adName);
					_params.rewardedVideoPriority.Add(_priority);
				}
			}

			_params.SortPriorities();
			return _params;

		}
		catch (Exception _exception){
			dri.App.Error(_exception.Message);
		}
		return null;
	}

	static bool noAds	{
		get {
			return dri.App.account.HasNoAdsItem ();
		}
	}

	const float	MID_ADS_TIME = 180;

	static bool				m_hasGoodExperience	= false;
	static int				m_goodExperience	= 1;
	static bool				m_testMode		= false;

	static bool				m_initialized	= false;

	static IAdSystem		m_adSystem		= null;
	static bool				m_onShowingAd	= false;

	static bool[]			m_adPlaces		= new bool[(int)AdPlace.AdPlaceCount];
	static float[]			m_adProbs		= new float[(int)AdPlace.AdPlaceCount];
	static float			m_lastAdsTime	= -float.MaxValue;

	static List<IMoreAppAd>	m_moreApps		= new List<IMoreAppAd>();
	static IMoreAppAd[]		m_currentMoreApps = new IMoreAppAd[(int)AdPlace.AdPlaceCount];

	static List<IRewardedVideoAdSystem>				m_videoSystems			= new List<IRewardedVideoAdSystem>();
	static Dictionary<string, IRewardedVideoAdSystem>	m_currentVideoSystems	= new Dictionary<string, IRewardedVideoAdSystem>();

	class AdParams
	{
		public int		adsGoodExp	= 3;	// 3 exp
		public float[]	adsProb		= new float[(int)AdPlace.AdPlaceCount];

		public List<AdPriority>	adSystemsProb			= new List<AdPriority>();
		public List<AdPriority>	moreAppPriority			= new List<AdPriority>();
		public List<AdPriority> rewardedVideoPriority	= new List<AdPriority>();

		public AdParams()
		{
			adsProb[(int)AdPlace.AppLaunch]		= 1;
			adsProb[(int)AdPlace.AppResume]		= 1;
			adsProb[(int)AdPlace.ReturnToMap]	= 1;
			adsProb[(int)AdPlace.LevelComplete]	= 1;

			adsProb[(int)AdPlace.TutorialStart]	= 0;
			adsProb[(int)AdPlace.TutorialSkip]	= 0;
			adsProb[(int)AdPlace.TutorialEnd]	= 0;

			adsProb[(int)AdPlace.ShopOpen]		= 0;
			adsProb[(int)AdPlace.BankOpen]		= 0;
			adsProb[(int)AdPlace.IAPCancelled]	= 0;
			adsProb[(int)AdPlace.Options]		= 0;
		}

		public void SortPriorities()
		{
			moreAppPriority.Sort(AdPriority.SortFunc);
			rewardedVideoPriority.Sort(AdPriority.SortFunc);
		}

		public string GetAdSystemName()
		{
			float _maxValue = 0;
			for (int i = 0; i < adSystemsProb.Count; i++) {
				_maxValue += adSystemsProb[i].priority;
			}

			var _intervals = new List<float>(adSystemsProb.Count);
			float _sum = 0;
			for (int i = 0; i < adSystemsProb.Count; i++) {
				_intervals.Add(adSystemsProb[i].priority + _sum);
				_sum += adSystemsProb[i].priority;
			}

			float _rand = Rand.value * _maxValue;
			for (int i = 0; i < adSystemsProb.Count; i++) {
				if (_rand < _intervals[i])
					return adSystemsProb[i].adName;
			}

			return (adSystemsProb.Count > 0) ? adSystemsProb[0].adName : string.Empty;
		}

		public class AdPriority
		{
			public string adName;
			public float			priority;

			public static int SortFunc(AdPriority p1, AdPriority p2)	// descending order
			{
				if (p1.priority > p2.priority)
					return -1;

				if (p1.priority < p2.priority)
					return 1;

				return 0;
			}
		}
	};
};
}
