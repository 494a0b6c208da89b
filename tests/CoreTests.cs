/*
 * Tests the app's core services in the running game: boot state, preferences storage with its
 * format and versions, scores, rewards, the server clock, online data and stat events. Most tests
 * write into shared prefs sections, chiefly "coreTests", and then call App.prefs.Load to act as a
 * restart. Helpers pause and resume the engine to restart the clock request. ReadOnlineData feeds
 * App's private news reader a request answered by a local server. StoredPrefs reads the
 * PlayerPrefs file named in PROGRAM_PREFS_FILE as JSON, as a new process would.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using dr;
using dr.ex;
using dr.stat;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Analytics = UnityEngine.Analytics.Analytics;

/// <summary>
/// The core services: boot, preferences, scores, rewards, clock, online data and stats.
/// </summary>
[Collection("game")]
public class CoreTests
{
    readonly GameFixture m_game;

    public CoreTests(GameFixture game)
    {
        m_game = game;
        // Every test needs the account, which exists only after boot.
        Assert.True(m_game.RunUntil(() => App.account != null));
    }

    #region Jobs

    [Fact]
    public void BootInitialisesTheCoreAndPauseSavesAndResyncsTheClock()
    {
        Assert.True(m_game.RunUntil(() => App.account != null && !GameFixture.appState.Contains("Logo")));
        Assert.Equal("2.2.0", App.bundleVersion);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, App.prefs.versionDeviceID);
        Assert.NotNull(App.globalParams);
        Assert.NotNull(App.social);
        Assert.Same(App.InApp, dri.App.InApp);
        Assert.Same(App.opponents, dri.App.opponents);
        // Boot must log no errors or exceptions.
        Assert.Empty(EngineLoop.log.Where(l => l.type == LogType.Error || l.type == LogType.Exception).Select(l => l.message));

        Assert.True(m_game.RunUntilAnswered(() => !App.onTimeSynk));
        App.prefs.SaveAsNewVersion();
        // A new version and a changed counter give the pause something new to save.
        App.prefs.GetPrefs("coreTests").SetInt(App.prefs.GetPrefs("coreTests").GetInt("pauses") + 1, "pauses");
        string before = App.prefs.data;
        EngineLoop.Pause(true);
        // Pausing saves: the data changes and matches the stored file, and the version and game
        // data are sent to the server.
        Assert.NotEqual(before, App.prefs.data);
        Assert.Equal(App.prefs.data, StoredPrefs()["preferences"]);
        Assert.Equal(App.prefs.versionCounter, GameServerHelper.lastSentVersion);
        Assert.Equal(App.prefs.data, GameServer_Azure.gameData);

        int sent = GameServer_Azure.gameDataSendCount;
        EngineLoop.Pause(false);
        // Resuming sends no game data again but starts a new clock sync.
        Assert.Equal(sent, GameServer_Azure.gameDataSendCount);
        Assert.True(App.onTimeSynk);
        Assert.True(m_game.RunUntilAnswered(() => !App.onTimeSynk));
    }

    [Fact]
    public void PrefsSurviveARestartRefuseDamageAndReloadFromAnotherDevice()
    {
        PlayerPreferences.Prefs p = App.prefs.GetPrefs("coreTests");
        p.SetInt(42, "answer");
        Sound.musicVolume = 0.25f;
        App.account.SaveSettings();
        // SaveSettings writes all prefs to storage, including the "coreTests" value set just
        // before.
        Assert.Equal(App.prefs.data, StoredPrefs()["preferences"]);
        p.SetInt(7, "answer");
        Assert.True(App.prefs.Load());
        Assert.Equal(42, p.GetInt("answer"));
        // Music volume is kept in the local "sound" section.
        Assert.Equal(0.25f, App.prefs.GetLocalPrefs("sound").GetFloat("musicVolume"));

        string stored = App.prefs.data;
        // Changes one character just after the 8-character format prefix, so the stored data no
        // longer loads.
        string damaged = stored.Substring(0, 8) + (stored[8] == 'A' ? 'B' : 'A') + stored.Substring(9);
        PlayerPrefs.SetString("preferences", damaged);
        p.SetInt(8, "answer");
        Assert.False(App.prefs.Load());
        Assert.False(App.Reload(damaged));
        // Both refusals leave the in-memory value at 8.
        Assert.Equal(8, p.GetInt("answer"));
        PlayerPrefs.SetString("preferences", stored);

        p.SetInt(100, "answer");
        App.account.AddMoney(new Money(5, 0));
        App.account.Save();
        // A snapshot as another device would hold it, taken with answer 100 and the cash at that
        // moment.
        string other = App.prefs.data;
        int cash = App.account.money.cash;
        p.SetInt(1, "answer");
        App.account.AddMoney(new Money(5, 0));
        App.account.Save();
        // Reloading the snapshot brings back its answer and cash, dropping the changes made
        // afterwards.
        Assert.True(App.Reload(other));
        Assert.Equal(100, p.GetInt("answer"));
        Assert.Equal(cash, App.account.money.cash);
    }

    [Fact]
    public void ScoresKeepTheBestTenAndThePlayerAcrossARestart()
    {
        Level level = new GameObject("coreTests.level").AddComponent<Level>();
        level._LevelID = "coreTests.survival";
        level._Type = Level.Type.Survival;
        level._CupScores = new int[] { 1, 2, 3 };
        // Twelve runs scored by kills; only the best ten, 12 down to 3, survive the reload.
        int[] results = { 5, 12, 3, 9, 1, 7, 11, 2, 8, 4, 10, 6 };
        foreach (int kills in results)
        {
            LevelStates states = new LevelStates();
            for (int i = 0; i < kills; ++i)
                states.AddKilledZombie_Weapon(Enemy.EnemyType.Ordinary);
            App.scores.OnLevelEnd(level, states);
        }
        App.scores.SetPlayerData(new PlayerName("Ann", "Lee"));
        App.prefs.Save();

        Assert.Equal(12, App.scores.GetLevelScore(level._LevelID));
        Assert.Equal(12, App.scores.GetTopScores()[level._LevelID]);

        Assert.True(App.prefs.Load());
        Scores restarted = new Scores();
        // A new Scores reads what was saved, as on a restart.
        restarted.Init();
        Assert.Equal(new[] { 12, 11, 10, 9, 8, 7, 6, 5, 4, 3 }, restarted.GetLevelScores(level._LevelID));
        Assert.Equal(new PlayerName("Ann", "Lee"), restarted.playerName);
        // A level with no scores reads -1.
        Assert.Equal(-1, restarted.GetLevelScore("coreTests.none"));

        App.scores.OnLevelEnd(level, new LevelStates());
        Assert.Equal(12, App.scores.GetLevelScores(level._LevelID).Length);
        UnityEngine.Object.Destroy(level.gameObject);
    }

    [Fact]
    public void RewardsMoveThroughTheirStatesPayOnceAndSurviveARestart()
    {
        PlayerPreferences.Prefs p = App.prefs.GetPrefs("rewards");
        p.SetInt(0, "inviteState");
        p.SetBool(false, "invite");
        // The reward prefs are cleared and the manager reloads from them.
        RewardManager.Reset();
        int cash = App.account.money.cash;

        RewardManager.inviteState = RewardManager.RewardState.ActionDone;
        // ActionDone is refused while the state is None.
        Assert.Equal(RewardManager.RewardState.None, RewardManager.inviteState);
        RewardManager.inviteState = RewardManager.RewardState.WaitAction;
        RewardManager.inviteState = RewardManager.RewardState.ActionDone;
        RewardManager.inviteState = RewardManager.RewardState.Given;
        RewardManager.inviteState = RewardManager.RewardState.Given;
        RewardManager.inviteState = RewardManager.RewardState.None;
        Assert.Equal(RewardManager.RewardState.Given, RewardManager.inviteState);
        // Only the move through WaitAction and ActionDone to Given pays 1000; a second Given and a
        // step back to None change nothing.
        Assert.Equal(cash + 1000, App.account.money.cash);

        Assert.True(App.prefs.Load());
        RewardManager.Reset();
        // The Given state is read back after a reload.
        Assert.Equal(RewardManager.RewardState.Given, RewardManager.inviteState);
    }

    [Fact]
    public void ClockTakesServerOffsetsOverAMinuteAndKeepsThemAcrossARestart()
    {
        // The lambda captures offset, so each Sync meets whatever offset is set before it.
        int offset = 30;
        using (new LocalServer((request, response) =>
        {
            response.Headers["Date"] = DateTime.UtcNow.AddSeconds(offset).ToString("r");
            LocalServer.Send(response, string.Empty);
        }))
        {
            Sync();
            Assert.True(App.hasServerTime);
            // A 30-second offset is under a minute, so the clock keeps device time.
            Assert.InRange((App.timeUTC - DateTime.UtcNow).TotalSeconds, -2, 2);

            offset = 120;
            Sync();
            // A 120-second offset is taken up.
            Assert.InRange((App.timeUTC - DateTime.UtcNow).TotalSeconds, 118, 122);

            Assert.True(App.prefs.Load());
            dr.Time restarted = new dr.Time();
            restarted.Init();
            // A new clock built from the saved prefs keeps the offset.
            Assert.InRange((restarted.timeUTC - DateTime.UtcNow).TotalSeconds, 118, 122);

            // The offset goes back to zero for later tests.
            offset = 0;
            Sync();
        }
    }

    [Fact]
    public void OnlineDataSetsNewsSalesAndAdsAndSurvivesAMissingSection()
    {
        // News counts of 3 and 2, two store items (one with no fields) and an ads section.
        string data = "{\"news\":{\"news\":3,\"facebook\":2},\"iapsVersion\":4,"
            + "\"iaps\":[{\"id\":\"coreTests.coins\",\"discount\":30,\"price\":199,\"showInMM\":true},{\"id\":\"coreTests.bad\"}],"
            + "\"ads\":{\"android\":{\"ads\":{\"goodExp\":2,\"prob\":[1,0.5]},\"rewardedVideo\":{\"unityAds\":1}}}}";
        Account.Settings settings = App.account.settings;
        settings.readNewsCount = 1;
        settings.readFacebookCount = 0;
        App.account.settings = settings;

        ReadOnlineData(data);
        // With 1 of 3 news and 0 of 2 social posts read, both unread counts are 2.
        Assert.Equal(2, App.unreadNewsCount);
        Assert.Equal(2, App.unreadFacebookCount);
        Assert.Equal(4, SaleManager.iapsVersion);
        int discount, price;
        bool showInMM;
        Assert.True(SaleManager.GetItemPrice("coreTests.coins", out discount, out price, out showInMM));
        Assert.Equal((30, 199, true), (discount, price, showInMM));
        // An entry without a discount or price gives no price.
        Assert.False(SaleManager.GetItemPrice("coreTests.bad", out discount, out price, out showInMM));
        // The whole data is stored as the ads params because it has an ads section.
        Assert.Equal(data, PlayerPrefs.GetString("ads.params"));

        ReadOnlineData("{\"iaps\":[{\"id\":\"coreTests.coins\",\"discount\":50,\"price\":99}]}");
        // Data without a news section keeps the earlier counts.
        Assert.Equal(2, App.unreadNewsCount);
        Assert.True(SaleManager.GetItemPrice("coreTests.coins", out discount, out price, out showInMM));
        // The price is updated, and a missing showInMM reads false.
        Assert.Equal((50, 99, false), (discount, price, showInMM));
        // The second data has no ads section, so the stored ads params stay the first data.
        Assert.Equal(data, PlayerPrefs.GetString("ads.params"));
    }

    [Fact]
    public void MenuScreensAndTheInstallReachTheStatSystems()
    {
        Assert.Single(FB.appEvents, e => e.logEvent == "install");
        StatSystem.SendCheckedInstall();
        // The install event is sent once, even when asked again.
        Assert.Single(FB.appEvents, e => e.logEvent == "install");

        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Options);
        // Showing a menu screen sends an event named after it.
        Assert.Contains(FB.appEvents, e => e.logEvent == "menu_Options");

        EventPropertyCollection properties = new EventPropertyCollection();
        properties.properties["missionNumber"] = new EventProperty(3);
        StatSystem.SendEvent("missionComplete", properties);
        Assert.Equal(3, Analytics.events.Last(e => e.name == "missionComplete").data["mission"]);
        // Mission number 3 reaches analytics as "mission" 3 and the social app events as level
        // "Rank4".
        Assert.Equal("Rank4", FB.appEvents.Last(e => e.logEvent == "fb_mobile_level_achieved").parameters["fb_level"]);
    }

    #endregion

    #region Rules

    [Fact]
    public void GameTimeStopsWhilePausedAndRealTimeGoesOn()
    {
        App.PauseGame(true);
        float game = App.gameTime;
        float real = App.realTime;
        m_game.RunFrames(3);
        Assert.Equal(game, App.gameTime);
        // While paused, game time holds still and real time grows by the three frames' time.
        Assert.Equal(real + 3 * GameFixture.FRAME_TIME, App.realTime, 4);

        App.PauseGame(false);
        m_game.RunFrames(3);
        Assert.Equal(game + 3 * GameFixture.FRAME_TIME, App.gameTime, 4);
        // After unpausing, game time grows by three frames and the real delta equals one frame.
        Assert.Equal(GameFixture.FRAME_TIME, App.realDeltaTime, 4);
    }

    [Fact]
    public void PrefsJoinKeysAndReadNumbersAcrossTypesAfterARoundTrip()
    {
        App.prefs.GetPrefs("coreTests").SetInt(3, "a", "b");
        // Extra keys join the section with dots, so section "coreTests" with keys "a", "b" is
        // section "coreTests.a" with key "b".
        Assert.Equal(3, App.prefs.GetPrefs("coreTests.a").GetInt("b"));
        App.prefs.GetLocalPrefs(null).SetInt(4, "coreTests");
        // A null or empty local section name both mean the same root section.
        Assert.Equal(4, App.prefs.GetLocalPrefs(string.Empty).GetInt("coreTests"));
        Assert.Null(App.prefs.GetPrefs(null));

        PlayerPreferences.Prefs p = App.prefs.GetPrefs("coreTests.types");
        DateTime time = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
        p.SetInt(5, "int");
        p.SetInt64(1L << 40, "long");
        p.SetFloat(2.9f, "float");
        p.SetBool(true, "bool");
        p.SetMoney(new Money(10, 2), "money");
        p.SetTime(time, "time");
        App.prefs.Save();
        Assert.True(App.prefs.Load());

        // After a save and load, numbers convert across types: an int reads as a long or float,
        // and a float read as an int drops its fraction, 2.9 to 2.
        Assert.Equal(5L, p.GetInt64("int"));
        Assert.Equal(5f, p.GetFloat("int"));
        Assert.Equal(1L << 40, p.GetInt64("long"));
        Assert.Equal(2, p.GetInt("float"));
        Assert.Equal(2.9f, p.GetFloat("float"), 4);
        Assert.True(p.GetBool("bool"));
        // A bool read as an int gives 0.
        Assert.Equal(0, p.GetInt("bool"));
        // Money is kept as a sub-section with a "coins" key.
        Assert.Equal(2, p.GetInt("money", "coins"));
        Assert.Equal(10, p.GetMoney("money").cash);
        Assert.Equal(time, p.GetTime("time"));
        // The time comes back equal and of UTC kind.
        Assert.Equal(DateTimeKind.Utc, p.GetTime("time").Kind);
        // A missing string reads as empty.
        Assert.Equal(string.Empty, p.GetString("missing"));
    }

    [Fact]
    public void SavesKeepTheVersionFieldsAndOnlyANewVersionCounts()
    {
        App.prefs.Save();
        int counter = App.prefs.versionCounter;
        DateTime first = App.prefs.firstVersionTime;
        string guid = App.prefs.versionGUID;

        App.prefs.Save();
        // A plain save keeps the counter; only SaveAsNewVersion raises it by one and sets the
        // version time.
        Assert.Equal(counter, App.prefs.versionCounter);
        App.prefs.SaveAsNewVersion();
        Assert.Equal(counter + 1, App.prefs.versionCounter);
        Assert.InRange((App.timeUTC - App.prefs.versionTime).TotalSeconds, 0, 5);
        Assert.Equal(first, App.prefs.firstVersionTime);
        Assert.Equal(guid, App.prefs.versionGUID);
        // The version GUID starts with the device ID and a colon, and stays the same across saves.
        Assert.StartsWith(SystemInfo.deviceUniqueIdentifier + ":", guid);
        Assert.True(App.prefs.Load());
        Assert.Equal("2.2.0", App.prefs.loadedVersionBundle);
    }

    [Fact]
    public void StoredPrefsNeedAKnownFormatPrefixAndTheOldBinaryFormatStillReads()
    {
        App.prefs.Save();
        string stored = App.prefs.data;
        // Saved data starts with the 8-character "[fmt=02]" prefix; data without a prefix or with
        // an unknown one is refused.
        Assert.StartsWith("[fmt=02]", stored);
        Assert.False(App.prefs.LoadFromServer(stored.Substring(8)));
        Assert.False(App.prefs.LoadFromServer("[fmt=03]" + stored.Substring(8)));

        // Data in the older "[fmt=01]" form still loads.
        Assert.True(App.prefs.LoadFromServer(OLD_BINARY_PREFS));
        PlayerPreferences.Prefs p = App.prefs.GetPrefs("coreTests");
        Assert.Equal(5, p.GetInt("binary"));
        Assert.Equal("old", p.GetString("name"));
        // Loading from storage puts the current prefs back.
        Assert.True(App.prefs.Load());
    }

    [Fact]
    public void ClockNeverFallsBehindItsLastSavedTimeOffline()
    {
        PlayerPreferences.Prefs p = App.prefs.GetPrefs("time");
        DateTime lastTime = p.GetTime("lastTime");
        float delta = p.GetFloat("timeDelta");
        DateTime ahead = DateTime.UtcNow.AddHours(1);
        // The saved last time is set an hour ahead, with no saved delta.
        p.SetTime(ahead, "lastTime");
        p.SetFloat(0f, "timeDelta");

        // The redirect sends the clock's request to a local address with no server, so the sync
        // fails.
        Environment.SetEnvironmentVariable("PROGRAM_WWW_REDIRECT", "http://127.0.0.1:1");
        dr.Time clock = new dr.Time();
        clock.Init();
        Assert.True(m_game.RunUntilAnswered(() => { clock.ManualUpdate(); return !clock.onTimeSynk; }));
        Environment.SetEnvironmentVariable("PROGRAM_WWW_REDIRECT", null);
        clock.ManualUpdate();
        // With no server answer, the clock reads the saved last time rather than the earlier
        // device time.
        Assert.Equal(ahead, clock.timeUTC);

        // The saved clock values are put back for later tests.
        p.SetTime(lastTime, "lastTime");
        p.SetFloat(delta, "timeDelta");
    }

    /// <summary>
    /// Prefs saved by an old version in the binary format: "coreTests.binary" = 5, "coreTests.name" = "old".
    /// </summary>
    const string OLD_BINARY_PREFS = "[fmt=01]orYn6qoKm3bJ3YGkIgPstCZM9qbllLRvki6DqM+xtf7NzyIhordOWTHaY/cvS3i5+sCwYqoUQ4aWTSQnqATmEVfvByE6/9JJ6RkBPWNLuX4tZsp6Dv46F7nAMQN4OBqsPi3tFTjy10LDvHc//AzrRV4GWnekfUZcZCFnINQpfo4SbFC03A2N3ioQu60jrDrfNIKS+JtmtnbRyPkryvW33P+ayeNggKeqbsPeNNhTfPvm+hil/pPBPp9651DGwdpJ3UZ0NSON+go/hRGo1Vi2P7JM3Z+OufadGuLWXnzRP9aW3HjH02OSHJ9lQqzDAHqLZeK9a/XV6HDFdpOsru3Pe2JDyH3pF47ijIZcrfhra1PnTnArpZGKQih58LxL3H2DdfE+G251N59cWiPF9DwGWzvr7BwIABANMwTQX/Iu38dIYnz9bGo50echR295FaEsqiNE63AqrEZSxyG9BiQapw==";

    #endregion

    #region Helpers

    /// <summary>
    /// The app goes to the background and back, which restarts the clock's request; runs until it is answered.
    /// </summary>
    void Sync()
    {
        EngineLoop.Pause(true);
        EngineLoop.Pause(false);
        Assert.True(m_game.RunUntilAnswered(() => !App.onTimeSynk));
    }

    /// <summary>
    /// Serves the news address and reads it as App.Start does, until App has read it.
    /// </summary>
    void ReadOnlineData(string data)
    {
        FieldInfo reader = typeof(App).GetField("m_newsReader", BindingFlags.NonPublic | BindingFlags.Static);
        // Clearing m_adsParamsSet lets App store ads params from this data again.
        typeof(App).GetField("m_adsParamsSet", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // The server answers the data only at /dr_data.json and an empty body elsewhere.
        using (new LocalServer((request, response) => LocalServer.Send(response, request.Url.AbsolutePath == "/dr_data.json" ? data : string.Empty)))
        {
            reader.SetValue(null, new WWW("https://data.example/dr_data.json"));
            // App takes the finished request and clears the field, which marks the data as read.
            Assert.True(m_game.RunUntilAnswered(() => reader.GetValue(null) == null));
        }
    }

    /// <summary>
    /// The strings in the PlayerPrefs file, as a new process would read them.
    /// </summary>
    static Dictionary<string, string> StoredPrefs()
    {
        // The file is JSON whose "string" object holds each stored string by key.
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("PROGRAM_PREFS_FILE"))))
            return doc.RootElement.GetProperty("string").EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetString());
    }

    #endregion
}
