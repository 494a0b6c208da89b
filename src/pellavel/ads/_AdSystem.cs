/*
 * Declares internal contracts for three ad services: interstitial ads, more-app ads and rewarded
 * videos, keyed by AdPlace or a reward string. All three take the same Init arguments, including
 * an OnDismissAds callback.
 */
using UnityEngine;

namespace pellavel.ads
{
    /// <summary>
    /// Parameterless callback type handed to each Init below.
    /// </summary>
    public delegate void OnDismissAds();

    internal interface IAdSystem
    {
        void Init(OnDismissAds dismissCallback, bool testMode, bool enableLogging);

        bool LoadAd(AdPlace adPlace);

        bool ShowAd(AdPlace adPlace);
    }

    internal interface IMoreAppAd
    {
        void Init(OnDismissAds dismissCallback, bool testMode, bool enableLogging);

        int GetMoreAppBadges(AdPlace adPlace);

        bool MoreAppAvailableWhenZero(AdPlace adPlace);

        bool LoadMoreApp(AdPlace adPlace);

        bool ShowMoreApp(AdPlace adPlace);
    }

    /// <summary>
    /// Unlike the other two, it also exposes onVideo and takes OnPause and ManualUpdate calls from
    /// its owner.
    /// </summary>
    internal interface IRewardedVideoAdSystem
    {
        void Init(OnDismissAds dismissCallback, bool testMode, bool enableLogging);

        bool onVideo { get; }

        bool IsVideoAvailable(string reward);

        int GetVideoReward(string reward);

        void DropVideoReward(string reward);

        string GetVideoRewardCurrencyName(string reward);

        int GetVideoRewardAmount(string reward);

        bool ShowRewardedVideo(string reward);

		void OnPause (bool pause);
        void ManualUpdate();

    }
}
