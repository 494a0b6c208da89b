// Stand-in for the ad service SDK (ChartboostSDK): caching and showing ads work at once, nothing is shown.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	/// <summary>
	/// The SDK's object and static entry points. Caching an ad makes it available at once; showing one uses up
	/// the cached ad and fires the SDK's events in the order the SDK would: a rewarded video's at once, an
	/// interstitial's dismissal on the object's next frame.
	/// </summary>
	public class Chartboost : UnityEngine.MonoBehaviour
	{
		#region events
		/// <summary>An interstitial was closed.</summary>
		public static event Action<CBLocation> didDismissInterstitial;

		/// <summary>A rewarded video was watched to the end; the int is the reward.</summary>
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		/// <summary>A rewarded video was closed.</summary>
		public static event Action<CBLocation> didDismissRewardedVideo;

		/// <summary>A rewarded video could not be shown because none was cached.</summary>
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

		/// <summary>Asked before a rewarded video shows; false stops it (the cached video is kept).</summary>
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;

		/// <summary>A video is about to show.</summary>
		public static event Action<CBLocation> willDisplayVideo;
		#endregion

		#region interstitials
		/// <summary>Caches an interstitial for the location; it is available at once.</summary>
		public static void cacheInterstitial(CBLocation location)
		{
			m_interstitials.Add(Key(location));
		}

		/// <summary>True when an interstitial is cached for the location.</summary>
		public static bool hasInterstitial(CBLocation location)
		{
			return m_interstitials.Contains(Key(location));
		}

		/// <summary>
		/// Shows the location's interstitial: uses up the cached one; didDismissInterstitial fires on the SDK object's
		/// next frame, after the call has returned, as the SDK's does.
		/// </summary>
		public static void showInterstitial(CBLocation location)
		{
			m_interstitials.Remove(Key(location));
			m_shownInterstitials.Add(location);
		}
		#endregion

		#region rewarded videos
		/// <summary>Caches a rewarded video for the location; it is available at once.</summary>
		public static void cacheRewardedVideo(CBLocation location)
		{
			m_rewardedVideos.Add(Key(location));
		}

		/// <summary>True when a rewarded video is cached for the location.</summary>
		public static bool hasRewardedVideo(CBLocation location)
		{
			return m_rewardedVideos.Contains(Key(location));
		}

		/// <summary>
		/// With no cached video fires didFailToLoadRewardedVideo (NoAdFound). Otherwise asks
		/// shouldDisplayRewardedVideo, then uses up the cached video and fires willDisplayVideo,
		/// didCompleteRewardedVideo (reward 1) and didDismissRewardedVideo.
		/// </summary>
		public static void showRewardedVideo(CBLocation location)
		{
			string key = Key(location);
			if (!m_rewardedVideos.Contains(key))
			{
				if (didFailToLoadRewardedVideo != null)
					didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
				return;
			}

			if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location))
				return;

			m_rewardedVideos.Remove(key);

			if (willDisplayVideo != null)
				willDisplayVideo(location);
			if (didCompleteRewardedVideo != null)
				didCompleteRewardedVideo(location, k_videoReward);
			if (didDismissRewardedVideo != null)
				didDismissRewardedVideo(location);
		}
		#endregion

		#region object
		/// <summary>The SDK object stays across scene loads.</summary>
		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		/// <summary>Closes the interstitials shown since the last frame.</summary>
		private void Update()
		{
			List<CBLocation> shown = new List<CBLocation>(m_shownInterstitials);
			m_shownInterstitials.Clear();
			foreach (CBLocation location in shown)
				if (didDismissInterstitial != null)
					didDismissInterstitial(location);
		}
		#endregion

		#region helpers
		private static string Key(CBLocation location)
		{
			return (location ?? CBLocation.Default).ToString();
		}
		#endregion

		#region fields
		private const int k_videoReward = 1;

		private static readonly HashSet<string> m_interstitials = new HashSet<string>();
		private static readonly HashSet<string> m_rewardedVideos = new HashSet<string>();
		private static readonly List<CBLocation> m_shownInterstitials = new List<CBLocation>();
		#endregion
	}
}
