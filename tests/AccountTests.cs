/*
 * Tests the player account and its saved state by driving the one running game through the shared
 * fixture and the menu screens that read the account. Restart saves the account and lets a test
 * edit the saved "account" section. It then rebuilds App.account from the stored string, as a load
 * would. MoveClock points the server clock at a local server, and Settle waits out the clock
 * request and any scene load before a screen is shown. All tests in the "game" collection share
 * one app, so each test restores purchases, clock, bonus or progress before it ends.
 */
using System;
using System.Linq;
using dr;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using State = dr.Account.LevelState.State;

/// <summary>
/// The account and the game data, through the menu screens that read them.
/// </summary>
[Collection("game")]
public class AccountTests
{
    /// <summary>
    /// The fixture runs the single game that every test class in the "game" collection shares, so
    /// state left here is seen by later tests.
    /// </summary>
    readonly GameFixture m_game;

    public AccountTests(GameFixture game)
    {
        m_game = game;
        // Every test starts only after the clock request and any scene load have finished, so the
        // menu is ready to react to taps.
        Settle();
    }

    #region Helpers

    /// <summary>
    /// The account's saved section; Restart hands it to the change callback after the account has
    /// written into it.
    /// </summary>
    static PlayerPreferences.Prefs saved { get { return App.prefs.GetPrefs("account"); } }

    /// <summary>
    /// Saves the account, lets the test change the saved state, and builds the account again from it as the program
    /// does when it loads saved data.
    /// </summary>
    static void Restart(Action<PlayerPreferences.Prefs> change = null)
    {
        // Saving first puts the account's current values into the section, so the callback edits
        // those rather than older saved data.
        App.account.Save();
        change?.Invoke(saved);
        // Serialises all prefs into App.prefs.data, the string that Reload rebuilds from.
        App.prefs.Save();
        // Reload returns false when it refuses the data, as CoreTests shows for a damaged string,
        // so this assert catches a rebuild that did not happen.
        Assert.True(App.Reload(App.prefs.data));
    }

    /// <summary>
    /// Takes a due daily bonus, so the menu shows the asked screens.
    /// </summary>
    static void TakeBonus()
    {
        // Refreshes whether a bonus is due before taking it, so a bonus that came due since the
        // last check is also cleared.
        App.account.UpdateDailyBonus();
        App.account.TakeDailyBonus();
    }

    /// <summary>
    /// Moves the game clock to the device time plus ahead: the clock asks its server on resume.
    /// </summary>
    void MoveClock(TimeSpan ahead)
    {
        using (new LocalServer((request, response) =>
        {
            // The Date header in RFC 1123 form is the time the clock adopts; with ahead set to one
            // day, it reads one day past the device's UTC now.
            response.Headers.Set("Date", (DateTime.UtcNow + ahead).ToString("R"));
            LocalServer.Send(response, "");
        }))
        {
            // Pausing and resuming the engine is what starts a new clock request.
            EngineLoop.Pause(true);
            EngineLoop.Pause(false);
            Assert.True(m_game.RunUntilAnswered(() => App.hasServerTime));
        }
        // The window is two minutes either way, which also covers offsets the clock does not take
        // up: CoreTests shows a 30-second server offset still reads as device time.
        Assert.InRange(App.timeUTC - DateTime.UtcNow - ahead, TimeSpan.FromMinutes(-2), TimeSpan.FromMinutes(2));
    }

    /// <summary>
    /// Taps a drawn label and runs the frames the menu takes to act on it.
    /// </summary>
    void TapText(string text)
    {
        Assert.True(m_game.TapText(text), text);
        // Five frames let the menu act on the tap before the caller checks the result.
        m_game.RunFrames(5);
    }

    /// <summary>
    /// Runs until the clock's request is answered (the menu waits for it) and the game has finished loading a scene.
    /// </summary>
    void Settle()
    {
        // onTimeSynk stays true while the clock's request is outstanding, and the menu waits on
        // it.
        Assert.True(m_game.RunUntilAnswered(() => !DR_APP.onTimeSynk));
        if (App.onMenu)
            return;
        // "boot" and "empty" are passing scenes, so any other active scene means the load has
        // reached its target; the 30 frames after it let that scene start.
        Assert.True(m_game.RunUntil(() => SceneManager.GetActiveScene().name is not ("boot" or "empty")));
        m_game.RunFrames(30);
    }

    /// <summary>
    /// Goes to the menu screen as the main screen's buttons would.
    /// </summary>
    void Show(DR_Menu.MenuScreen screen, object param = null)
    {
        Settle();
        m_game.ShowScreen(screen, param);
        // Checks that the game is on the menu after ShowScreen.
        Assert.True(App.onMenu);
    }

    static T Find<T>() where T : UnityEngine.Object
    {
        // FindObjectOfType gives null when no active object of that type exists, so tests use this
        // both to find a screen and to prove one is gone.
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static bool Drawn(string text)
    {
        // Matches exact drawn label text, so a partial or differently cased label does not count.
        return DrawRecord.items.Any(i => i.text == text);
    }

    /// <summary>
    /// Shows the map and closes the special offer window it opens on the first visit.
    /// </summary>
    void ShowMap()
    {
        Show(DR_Menu.MenuScreen.Map);
        Assert.NotNull(Find<Screen_Map>());
        // Unity objects convert to false when null or destroyed, so this is true only while the
        // offer window exists.
        if (Find<Window_SpecialOffer>())
        {
            TapText("Close");
            // Sixty frames give the window time to close before the map is used.
            m_game.RunFrames(60);
        }
    }

    /// <summary>
    /// Taps the map level drawn at that index from the left (the levels' data go left to right).
    /// </summary>
    void TapLevel(int index)
    {
        // Level icons are the items drawn with the "Level" texture, sorted by x; index 1 picks the
        // second from the left, and ElementAt throws if fewer than index + 1 are drawn.
        DrawRecord.Item level = DrawRecord.items.Where(i => i.texture == "Level").OrderBy(i => i.rect.x).ElementAt(index);
        m_game.Tap(level.rect.center.x, level.rect.center.y);
        m_game.RunFrames(5);
    }

    /// <summary>
    /// The states come in the account's level order, which the tests compare against fixed arrays
    /// such as New, Open, Open.
    /// </summary>
    static State[] levelStates { get { return App.account.levels.Select(l => l.state).ToArray(); } }

    #endregion

    #region Jobs

    [Fact]
    public void ProgressSurvivesARestart()
    {
        // The old account object is kept to prove Restart builds a new instance.
        Account account = App.account;
        account.ResetProgress();
        // Money takes cash first and coins second (CoreTests reads Money(10, 2) back as cash 10
        // and coins 2), so this adds 7 cash and 1 coin.
        account.AddMoney(new Money(7, 1));
        // Moves level 1 out of its fresh state; after the restart it reads Played.
        account.DropNewLevelState(new UID("1"));
        account.ChargeEnergy(1);
        Account.Settings settings = account.settings;
        settings.swipeToTurn = true;
        settings.map.levels = new UID[] { new UID("1") };
        // The edited settings only take effect once assigned back to the account, and SaveSettings
        // then stores them.
        account.settings = settings;
        account.SaveSettings();
        App.InApp.TestCompletePurchase("dr.location_park", true);
        // Processing the completed store transaction is what records the product on the account.
        new InAppProcessor().ProcessTransactions();
        int cash = account.money.cash, coins = account.money.coins, energy = account.energy;
        try
        {
            Restart();

            Assert.NotSame(account, App.account);
            Assert.Equal(cash, App.account.money.cash);
            Assert.Equal(coins, App.account.money.coins);
            Assert.Equal(energy, App.account.energy);
            // ResetProgress left the rank at 0, and the restart keeps it.
            Assert.Equal(0, App.account.mission.rank);
            Assert.Equal(new[] { State.Played, State.Open, State.Open }, levelStates);
            Assert.True(App.account.settings.swipeToTurn);
            Assert.Equal(new[] { new UID("1") }, App.account.settings.map.levels);
            Assert.True(App.account.IsProductPurchased("dr.location_park"));
            // Buying the product also unlocks the matching location.
            Assert.True(App.account.HasLocation(new UID("location_park")));
        }
        finally
        {
            // An empty purchase list is written and reloaded so later tests start with nothing
            // bought.
            Restart(p => p.SetString("[]", "purchases"));
        }
    }

    [Fact]
    public void EnergyRefillsWithTimeUpToTheMaximumAndTheMissionCompleteChargeFillsIt()
    {
        // The bonus is taken first so the daily bonus screen does not cover the asked screen.
        TakeBonus();
        // One unit of energy 45 minutes ago grows to 3 by the time the options screen is shown.
        Restart(p => { p.SetInt(1, "energy"); p.SetTime(App.timeUTC.AddMinutes(-45), "energyTime"); });
        Show(DR_Menu.MenuScreen.Options);
        Assert.Equal(3, App.account.energy);

        // Five hours of refill from 4 stops at maxEnergy rather than going past it.
        Restart(p => { p.SetInt(4, "energy"); p.SetTime(App.timeUTC.AddHours(-5), "energyTime"); });
        Show(DR_Menu.MenuScreen.Options);
        Assert.Equal(App.account.maxEnergy, App.account.energy);

        // With no energy and no time passed, only the mission complete screen can fill it.
        Restart(p => { p.SetInt(0, "energy"); p.SetTime(App.timeUTC, "energyTime"); });
        Show(DR_Menu.MenuScreen.MissionComplete, new Screen_MissionComplete.Params());
        Assert.NotNull(Find<Screen_MissionComplete>());
        Assert.Equal(App.account.maxEnergy, App.account.energy);
    }

    [Fact]
    public void TheDailyBonusComesOnceADayBeforeTheAskedScreenAndPays()
    {
        TakeBonus();
        // Day 0 with today's bonus already taken, so the streak stays short and nothing is due
        // yet.
        Restart(p => p.SetInt(0, "dailyBonus", "day"));
        Show(DR_Menu.MenuScreen.Options);
        Assert.Null(Find<Screen_DailyBonus>());
        try
        {
            MoveClock(TimeSpan.FromDays(1));
            // The day jump makes a bonus due, and the resync brings up the bonus screen on its
            // own.
            Assert.NotNull(Find<Screen_DailyBonus>());
            Restart();
            // After rebuilding, the account still reports the bonus as new.
            Assert.True(App.account.newDailyBonus);
            int cash = App.account.money.cash;

            Show(DR_Menu.MenuScreen.Options);
            Assert.NotNull(Find<Screen_DailyBonus>());
            // The bonus screen is shown in place of the asked screen.
            Assert.Null(Find<Screen_Options>());
            TapText("Take");

            // Day 0 taken one day after the last take pays 200, the same case as the first row of
            // the rules test.
            Assert.Equal(cash + 200, App.account.money.cash);
            // Taking the bonus goes on to the screen first asked for.
            Assert.NotNull(Find<Screen_Options>());
            Assert.Null(Find<Screen_DailyBonus>());
            // Asking again shows no second bonus on the same day.
            Show(DR_Menu.MenuScreen.Options);
            Assert.Null(Find<Screen_DailyBonus>());
        }
        finally
        {
            // The clock goes back to device time, and the bonus due there is taken so later tests
            // meet no bonus screen.
            MoveClock(TimeSpan.Zero);
            TakeBonus();
        }
    }

    [Fact]
    public void AMissionCompleteIsShownOnceAndMovesTheRankOn()
    {
        App.account.ResetProgress();
        TakeBonus();
        // Level 1 saved as Completed makes the current mission complete.
        Restart(p => p.SetInt((int)State.Completed, "level", "1"));
        Assert.True(App.account.mission.complete);
        int cash = App.account.money.cash;

        Show(DR_Menu.MenuScreen.Map);
        // The mission complete screen is shown instead of the map.
        Assert.NotNull(Find<Screen_MissionComplete>());
        Assert.Null(Find<Screen_Map>());
        Assert.Equal(1, App.account.mission.rank);
        Assert.False(App.account.mission.complete);
        // Showing the screen already paid 1000 cash and moved the rank from 0 to 1.
        Assert.Equal(cash + 1000, App.account.money.cash);
        TapText("Continue");
        // Continue leads on to the rank screen.
        Assert.NotNull(Find<Screen_Rank>());

        Restart();
        Show(DR_Menu.MenuScreen.Map);
        Assert.NotNull(Find<Screen_Map>());
        // After a restart the finished mission is not shown again.
        Assert.Null(Find<Screen_MissionComplete>());
        Assert.Equal(1, App.account.mission.rank);
        // Progress is reset so other tests start at rank 0.
        App.account.ResetProgress();
    }

    [Fact]
    public void LevelStatesStartFreshAClosedNewLevelBecomesPlayableAndResetReturnsToFresh()
    {
        TakeBonus();
        // Level state and map settings are changed first, so the reset has something to clear.
        App.account.DropNewLevelState(new UID("1"));
        Account.Settings settings = App.account.settings;
        settings.map.levels = new UID[] { new UID("1") };
        App.account.settings = settings;

        Show(DR_Menu.MenuScreen.Options);
        TapText("Game");
        TapText("Reset progress");
        TapText("Yes");
        // The reset through the options menu brings back the fresh states and an empty map level
        // list.
        Assert.Equal(new[] { State.New, State.Open, State.Open }, levelStates);
        Assert.Empty(App.account.settings.map.levels);

        TakeBonus();
        ShowMap();
        // The map draws its icons over several frames, so the test waits until all three are
        // drawn.
        Assert.True(m_game.RunUntil(() => DrawRecord.items.Count(i => i.texture == "Level") == 3));
        TapLevel(1);
        // The second level opens no window while it is Open.
        Assert.Null(Find<Window_Level>());
        TapLevel(0);
        // Only the New first level opens the level window.
        Assert.NotNull(Find<Window_Level>());
        TapText("Close");

        Assert.Null(Find<Window_Level>());
        // Closing the window moved level 1 from New to Played, and it still opens the window
        // afterwards.
        Assert.Equal(State.Played, App.account.GetLevelState(new UID("1")).state);
        TapLevel(0);
        Assert.NotNull(Find<Window_Level>());
        TapText("Close");
    }

    [Fact]
    public void APurchaseIsRecordedAndRebuildsTheMapAndAnUnpaidStoreShowsTheDisabledDialog()
    {
        TakeBonus();
        // With no store products set, the purchase flow shows the disabled dialog.
        App.InApp.TestSetProducts();
        ShowMap();
        TapText("Unlock");
        TapText("Buy");
        Assert.True(Drawn("In-app purchases are not available"));
        TapText("OK");
        // A refused purchase gives no no-ads item.
        Assert.False(App.account.HasNoAdsItem());

        App.InApp.TestSetProducts("dr.location_park");
        try
        {
            TapText("Unlock");
            TapText("Buy");
            // The wait dialog stays up until the store reports the purchase.
            Assert.True(Drawn("Please wait..."));
            App.InApp.TestCompletePurchase("dr.location_park", false);
            m_game.RunFrames(2);
            Assert.True(Drawn("Purchase complete"));
            Assert.True(App.account.IsProductPurchased("dr.location_park"));
            // The location purchase also counts as the no-ads item.
            Assert.True(App.account.HasNoAdsItem());

            Screen_Map map = Find<Screen_Map>();
            TapText("OK");
            // Confirming rebuilds the map as a new Screen_Map, which no longer draws the Unlock
            // button.
            Assert.NotSame(map, Find<Screen_Map>());
            Assert.False(Drawn("Unlock"));
        }
        finally
        {
            App.InApp.TestSetProducts();
            // Store products and the purchase list are emptied so later tests see neither.
            Restart(p => p.SetString("[]", "purchases"));
        }
    }

    #endregion

    #region Rules

    [Fact]
    public void TheDailyBonusGrowsWithDaysInARowAndStartsAgainAfterAGap()
    {
        // One "now" is captured so every case's last-take time is relative to the same moment.
        DateTime now = App.timeUTC;
        // Each row gives the saved day, how many days ago the bonus was last taken, and the cash
        // the take must pay: day 0 or day 2 one day ago pay 200 or 300, and day 1 after a two-day
        // gap pays 100.
        foreach ((int day, int daysAgo, int paid) in new[] { (0, 1, 200), (2, 1, 300), (1, 2, 100) })
        {
            Restart(p => { p.SetInt(day, "dailyBonus", "day"); p.SetTime(now.AddDays(-daysAgo), "dailyBonus", "time"); });
            int cash = App.account.money.cash;
            App.account.TakeDailyBonus();
            Assert.Equal(cash + paid, App.account.money.cash);
            Assert.False(App.account.newDailyBonus);
        }
    }

    [Fact]
    public void SurvivalLevelsScoreTheirKillsAndEarnCups()
    {
        // Level "3" is the survival level and "2" the normal one.
        LevelDesc survival = App.globalParams.GetLevel("3").GetComponent<LevelDesc>();
        LevelDesc normal = App.globalParams.GetLevel("2").GetComponent<LevelDesc>();
        LevelStates states = new LevelStates();
        // Thirty kills of each kind give 60 kills in all.
        for (int i = 0; i < 30; ++i)
        {
            states.AddKilledZombie_Weapon(Enemy.EnemyType.Ordinary);
            states.AddKilledZombie_Grenade(Enemy.EnemyType.Fat);
        }

        App.scores.OnLevelEnd(normal, states);
        App.scores.OnLevelEnd(survival, states);

        // A normal level records no score, so its score reads -1.
        Assert.Equal(-1, App.scores.GetLevelScore("2"));
        // The survival level records its 60 kills as a score.
        Assert.Contains(60, App.scores.GetLevelScores("3"));
        LevelProgress progress = LevelProgressHelper.GetProgress(survival);
        Assert.True(LevelProgressHelper.IsSurvival(progress));
        // GetProgress gives a value that converts to false for a normal level.
        Assert.False(LevelProgressHelper.GetProgress(normal));
        // Cup thresholds as the asserts trace them: 49 gives -1 (no cup), 50 gives 0, 199 gives 1,
        // and 200 gives 2.
        Assert.Equal(new[] { -1, 0, 1, 2 }, new[] { 49, 50, 199, 200 }.Select(score => LevelProgressHelper.GetCupNumber(progress, score)));
    }

    #endregion
}
