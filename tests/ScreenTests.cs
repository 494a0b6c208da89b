/*
 * Drives the menu screens through the shared game fixture and checks what they draw and where
 * their buttons lead. The constructor waits until the account exists, because both tests read its
 * settings and mission. Drawn looks for an exact text in the current draw record. Tap taps a drawn
 * text and then runs two frames before the caller's asserts. The first test serves a news count
 * from a local server and checks the badge and the resume ad. The second test scores a survival
 * level and then opens the statistics, credits and progress screens.
 */
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using dr;
using dr.ex;
using pellavel.ads;
using UnityEngine;
using Xunit;
using MenuScreen = DR_Menu.MenuScreen;

/// <summary>
/// The main screen and the plain screens the map and the options lead to.
/// </summary>
[Collection("game")]
public class ScreenTests
{
    readonly GameFixture m_game;

    public ScreenTests(GameFixture game)
    {
        m_game = game;
        // If the game never creates the account, the test fails here instead of with a null
        // reference later.
        Assert.True(m_game.RunUntil(() => App.account != null));
    }

    static bool Drawn(string text)
    {
        return DrawRecord.items.Any(i => i.text == text);
    }

    void Tap(string text)
    {
        // When no text matches, the message is the draw record's description, so the failure shows
        // what was on screen.
        Assert.True(m_game.TapText(text), DrawRecord.Describe());
        m_game.RunFrames(2);
    }

    [Fact]
    public void MainScreenShowsTheResumeAdAndTheNewsBadgeUntilTheNewsAreRead()
    {
        Account.Settings settings = App.account.settings;
        // The news count is seven above the count already read, and the Facebook count equals the
        // read one, so the only badge expected on the main screen is "7".
        string data = "{\"news\":{\"news\":" + (settings.readNewsCount + 7) + ",\"facebook\":" + settings.readFacebookCount + "}}";
        FieldInfo reader = typeof(App).GetField("m_newsReader", BindingFlags.NonPublic | BindingFlags.Static);
        using (new LocalServer((request, response) => LocalServer.Send(response, data)))
        {
            // Setting the private reader field starts a fetch against the local server. The wait
            // ends when the game clears the field again, and it runs while the server is still up.
            reader.SetValue(null, new WWW("https://data.example/dr_data.json"));
            Assert.True(m_game.RunUntilAnswered(() => reader.GetValue(null) == null));
        }
        // No interstitial shown yet, as at a start (a jump of the clock past the gap would upset the other tests' times).
        typeof(AdManager).GetField("m_lastAdsTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -float.MaxValue);
        // Experience 3 applies only while the resume ad loads and the main screen opens. The next
        // line restores it to the mission rank.
        AdManager.SetExperience(3);
        Assert.True(AdManager.LoadAppResume());

        m_game.ShowScreenPastBonus(MenuScreen.Main);
        AdManager.SetExperience(App.account.mission.rank);
        // Opening the main screen must not leave a pause interstitial loaded.
        Assert.False(ChartboostSDK.Chartboost.hasInterstitial(CBLocation.Pause));
        Assert.True(Drawn("7"), DrawRecord.Describe());

        Tap("News");
        Assert.Equal(Constants.galreNex_NewsSiteUrl, Application.openedUrl);
        // Opening the news site marks every news item as read, so the badge "7" disappears.
        Assert.Equal(0, App.unreadNewsCount);
        Assert.False(Drawn("7"));
        Tap("Play");
        Assert.NotNull(Object.FindObjectOfType<Screen_Map>());
    }

    [Fact]
    public void ProgressStatisticsAndCreditsShowTheirDataAndGoBack()
    {
        m_game.ShowScreenPastBonus(MenuScreen.Options);
        // This throwaway survival level is scored with four ordinary weapon kills so that the
        // statistics screen has a row. It is destroyed once OnLevelEnd has recorded it.
        Level level = new GameObject("screenTests.level").AddComponent<Level>();
        level._LevelID = "screenTests.survival";
        level._Type = Level.Type.Survival;
        level._CupScores = new int[] { 1, 2, 3 };
        LevelStates states = new LevelStates();
        for (int i = 0; i < 4; ++i)
            states.AddKilledZombie_Weapon(Enemy.EnemyType.Ordinary);
        App.scores.OnLevelEnd(level, states);
        Object.Destroy(level.gameObject);
        Tap("Statistics");
        // The row is expected as the level id, two spaces and the kill count, 4.
        Assert.True(Drawn(App.scores.playerName.fullName) && Drawn("screenTests.survival  4"), DrawRecord.Describe());
        // Escape acts as the back key and leaves statistics for the options screen, where Credits
        // is tapped next.
        EngineLoop.SetKeyDown(KeyCode.Escape);
        m_game.RunFrames(2);
        Tap("Credits");
        Assert.True(Drawn(Constants.galreNex_SiteUrl));
        Tap("Back");
        Assert.NotNull(Object.FindObjectOfType<Screen_Options>());

        m_game.ShowScreenPastBonus(MenuScreen.Progress);
        Assert.True(Drawn("Rank " + App.account.mission.rank), DrawRecord.Describe());
        Tap("Continue");
        Assert.NotNull(Object.FindObjectOfType<Screen_Map>());
    }
}
