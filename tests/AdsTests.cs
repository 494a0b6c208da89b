/*
 * Tests the ad rules, both straight through the ad manager and from the menu. It checks which
 * interstitial placements load at a given experience level, how the no-ads purchase blocks them,
 * the wait required between shows, and a rewarded video that pays once. Large single frames from
 * EngineLoop.RunFrame move time past the wait. Reflection reaches the account's private purchase
 * list so the no-ads item can be toggled without a store.
 */
using System.Collections.Generic;
using System.Reflection;
using ChartboostSDK;
using pellavel.ads;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[Collection("game")]
public class AdsTests
{
    readonly GameFixture m_game;

    public AdsTests(GameFixture game)
    {
        m_game = game;
    }

    [Fact]
    public void InterstitialsFollowTheRules()
    {
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Options);
        Assert.True(m_game.TapText("Game"));
        m_game.RunFrames(2);
        // The options Game tab draws no "More games" entry.
        Assert.DoesNotContain(DrawRecord.items, i => i.text == "More games");

        // One 200-second frame puts the test past any wait left by earlier shows.
        EngineLoop.RunFrame(200f);
        // At experience 0 only the tutorial-end placement loads.
        AdManager.SetExperience(0);
        Assert.False(AdManager.LoadReturnToMap());
        Assert.False(AdManager.LoadTutorialStart());
        Assert.True(AdManager.LoadTutorialEnd());
        Assert.True(ChartboostSDK.Chartboost.hasInterstitial(CBLocation.locationFromName("TutorialEnd")));
        Assert.True(AdManager.ShowTutorialEnd());
        m_game.RunFrames(2);

        AdManager.SetExperience(3);
        // The purchase list is edited directly, so adding "noAds" blocks the placement and
        // removing it restores the state.
        List<string> purchases = (List<string>)typeof(dr.Account).GetField("m_purchases", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(App.account);
        purchases.Add("noAds");
        Assert.False(AdManager.LoadLevelComplete());
        purchases.Remove("noAds");
        Assert.True(AdManager.LoadLevelComplete());
        // A level-complete show is refused until enough time has passed; 181 seconds is enough.
        Assert.False(AdManager.ShowLevelComplete());
        EngineLoop.RunFrame(181f);
        Assert.True(AdManager.ShowLevelComplete());
        m_game.RunFrames(2);
        Assert.True(AdManager.LoadLevelComplete());
        ChartboostSDK.Chartboost.showInterstitial(CBLocation.LevelComplete);
        m_game.RunFrames(2);
        EngineLoop.RunFrame(181f);
        // After a show made straight through the SDK, the next level-complete show is refused even
        // after 181 seconds.
        Assert.False(AdManager.ShowLevelComplete());
        Assert.True(AdManager.LoadLevelComplete());
        // Experience goes back to the account's rank for later tests.
        AdManager.SetExperience(App.account.mission.rank);
    }

    [Fact]
    public void WatchForRewardPaysOnce()
    {
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Map);
        Screen_Map map = Object.FindObjectOfType<Screen_Map>();
        Assert.True(Widget_WatchForRewardButton.IsAvailable());
        Assert.Equal("coins", Widget_WatchForRewardButton.rewardType);
        int coins = App.account.money.coins, shows = Advertisement.showCount;

        // Sends the event the map's watch-for-reward button raises.
        map.OnEvent(new ui.Event("watchForRewardButton_mapScreen"));
        m_game.RunFrames(1);
        Assert.True(m_game.TapText("Yes"));
        m_game.RunFrames(10);

        Assert.Equal(shows + 1, Advertisement.showCount);
        Assert.Equal(coins + 1, App.account.money.coins);
        // The reward is spent: no video reward remains and the button is no longer drawn.
        Assert.Equal(0, AdManager.GetVideoReward("video"));
        Assert.DoesNotContain(DrawRecord.items, i => i.text == "Watch a video");
    }
}
