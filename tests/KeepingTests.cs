/*
 * Checks that player state survives a reload of the app from its saved prefs, and that game events
 * reach the game server, social platform, analytics and a picture post. The tests share the game
 * fixture and the menu it shows. Restart saves the account, edits the saved "account" prefs and
 * rebuilds the app from them, so a test can plant a state before a reload. Tests that change
 * progress or purchases put them back in finally, so later tests in the collection start the same
 * way.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using dr;
using UnityEngine;
using Xunit;
using Analytics = UnityEngine.Analytics.Analytics;

/// <summary>
/// What the player did is kept over a restart and reported: settings, the offer timer, progress versions,
/// achievements, stats and the picture post's text.
/// </summary>
[Collection("game")]
public class KeepingTests
{
    readonly GameFixture m_game;

    public KeepingTests(GameFixture game)
    {
        m_game = game;
        // Every test starts from the Options screen, with the daily bonus out of the way.
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Options);
    }

    #region Helpers

    /// <summary>
    /// Saves the account, lets the test change the saved state and builds the account again from it.
    /// </summary>
    static void Restart(Action<PlayerPreferences.Prefs> change)
    {
        // Saving first puts the live account into the prefs, so the change edits current data
        // rather than an older save.
        App.account.Save();
        change(App.prefs.GetPrefs("account"));
        App.prefs.Save();
        // Reload must succeed from the edited data; a false return fails the test at once.
        Assert.True(App.Reload(App.prefs.data));
    }

    static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    #endregion

    [Fact]
    public void TheMapPositionIsKeptOverAQuitOnTheMap()
    {
        string prefs = WayTests.NewPrefsFile();
        try
        {
            // The first run taps through the menu, goes back, reaches the map and drags it up by
            // 150 pixels before printing the screen; the second run opens the map from the same
            // prefs file.
            string first = WayTests.RunHost(prefs, "frames 200\ntap 512 384\nframes 60\nback\nframes 60\ntap 512 444\nframes 30\ntap 512 484\nframes 10\ndrag 500 400 500 250\nframes 30\nscreen");
            string second = WayTests.RunHost(prefs, "frames 200\nshow Map\nframes 60\nscreen");
            // Matches the map's drawn rectangle, whose second coordinate holds the scroll offset;
            // equal matches in both runs mean the offset was stored on quit.
            string map = @"\[0,-?\d+ 1024x1300\] Map";
            Assert.Matches(map, first);
            Assert.Equal(Regex.Match(first, map).Value, Regex.Match(second, map).Value);
        }
        finally
        {
            File.Delete(prefs);
        }
    }

    [Fact]
    public void TheOfferTimerIsKeptOverARestart()
    {
        // Plants a shownID in the saved offer state, after which the map must open the special
        // offer window.
        Restart(p => p.SetString("", "offer", "shownID"));
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Map);
        Assert.NotNull(Find<Window_SpecialOffer>());

        // A second reload from the same data checks what showing the offer left in the prefs.
        Assert.True(App.Reload(App.prefs.data));

        Assert.True(App.account.currentOfferShown);
        Assert.InRange(App.account.currentOfferTime.TotalHours, 23, 24);
    }

    [Fact]
    public void ChangedProgressReachesTheGameServerOnPause()
    {
        // An explicit send before the counter is read, so only the pause below is counted.
        GameServerHelper.SendGameData(true);
        int sent = GameServer_Azure.gameDataSendCount;
        App.account.Save();

        // A pause and resume must send exactly once, and what is sent must equal the saved prefs.
        EngineLoop.Pause(true);
        EngineLoop.Pause(false);

        Assert.Equal(sent + 1, GameServer_Azure.gameDataSendCount);
        Assert.Equal(App.prefs.data, GameServer_Azure.gameData);
        // Runs until the clock sync started by the resume is over.
        Assert.True(m_game.RunUntilAnswered(() => !App.onTimeSynk));
    }

    [Fact]
    public void AnAchievementReportedBeforeSignInIsSentAfterIt()
    {
        // Replaces the app's private static social object by reflection, first with a platform
        // that has had no sign-in when the mission screen reports the rank achievement.
        FieldInfo social = typeof(DR_APP).GetField("m_social", BindingFlags.NonPublic | BindingFlags.Static);
        social.SetValue(null, new Social(new SocialPlatform()));
        Screen_MissionComplete.Params mission = new Screen_MissionComplete.Params();
        mission.missionState = App.account.mission;
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.MissionComplete, mission);

        // A start that signs in after the screen: the achievement comes back from the prefs.
        SocialPlatform platform = new SocialPlatform();
        social.SetValue(null, new Social(platform));
        Find<DR_Menu>().AuthenticateSocial();
        m_game.RunFrames(2);

        string error = "none";
        // The callback sets error to the platform's error when exactly one achievement comes back,
        // and to "missing" otherwise; the start value "none" fails the test if the callback never
        // runs.
        platform.LoadAchievements(new[] { "rank_" + mission.missionState.rank }, (found, e) => error = found.Length == 1 ? e : "missing");
        Assert.Null(error);
    }

    [Fact]
    public void AMissionCompleteAndPurchasesReachAnalytics()
    {
        App.account.ResetProgress();
        // Plants a completed level "1" in the saved state before reloading.
        Restart(p => p.SetInt((int)Account.LevelState.State.Completed, "level", "1"));
        // Only events recorded after this count belong to this test.
        int count = Analytics.events.Count;
        try
        {
            App.account.CompleteMission();
            App.InApp.TestCompletePurchase("dr.location_park", false);
            App.InApp.TestCompletePurchase("dr.offer_starter", false);
            App.InApp.TestCompletePurchase("dr.offer_starter", true);
            new InAppProcessor().ProcessTransactions();

            Analytics.RecordedEvent[] sent = Analytics.events.Skip(count).ToArray();
            // Four purchase and mission calls give exactly three events in this order: the second
            // starter purchase adds none, and the location purchase is the only productPurchased.
            Assert.Equal(new[] { "missionComplete", "productPurchased", "specialOfferBought" }, sent.Select(e => e.name));
            Assert.Equal(0, sent[0].data["mission"]);
            Assert.Equal("dr.location_park", sent[1].data["id"]);
            Assert.Equal("dr.offer_starter", sent[2].data["id"]);
        }
        finally
        {
            // Clears saved purchases and progress so later tests see none of these buys.
            Restart(p => p.SetString("[]", "purchases"));
            App.account.ResetProgress();
        }
    }

    [Fact]
    public void ThePicturePostCarriesItsText()
    {
        string body = null;
        using (new LocalServer((request, response) =>
        {
            // Only the body sent to a path ending in /photos is kept; every request gets an empty
            // JSON object.
            if (request.Url.AbsolutePath.EndsWith("/photos"))
                body = new StreamReader(request.InputStream).ReadToEnd();
            LocalServer.Send(response, "{}");
        }))
        {
            dr.Facebook.ActionStatus post = dr.Facebook.PostPicture(new Texture2D(8, 8), "Rank 3 reached!");
            // Waits inside the using block, since the server stops answering once disposed.
            Assert.True(m_game.RunUntilAnswered(() => post.status == dr.Facebook.ActionStatus.Status.Done));
        }
        Assert.Contains("Rank 3 reached!", body);
    }
}
