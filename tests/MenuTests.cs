/*
 * Drives the main menu through taps, keys and touches, and uses DrawRecord's list of drawn texts
 * and textures as the view of the screen. Menu<T> opens a screen with the daily bonus taken and
 * the clock sync settled, then waits until the screen is displayed. The other helpers find drawn
 * items and tap their centres. MapLevels gives map levels their own icons, places and states for a
 * while and puts icons and places back on Dispose; ResetMapSettings makes the map look as it does
 * for a new player.
 */
using System;
using System.Linq;
using dr;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using LevelState = dr.Account.LevelState;
using MenuScreen = DR_Menu.MenuScreen;

[Collection("game")]
public class MenuTests
{
    readonly GameFixture m_game;

    public MenuTests(GameFixture game)
    {
        m_game = game;
    }

    #region Helpers
    static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Shows a menu screen, the day's bonus taken first so that it does not come in between.
    /// </summary>
    T Menu<T>(MenuScreen screen, object param = null) where T : ui.Screen
    {
        // Taking a pending bonus first keeps its window from covering the requested screen.
        App.account.UpdateDailyBonus();
        if (App.account.newDailyBonus)
            App.account.TakeDailyBonus();
        App.LoadMainMenu(screen, param);
        Settle();
        // On failure the message gives the active scene's name and a description of what was
        // drawn, to show where the menu stopped.
        Assert.True(m_game.RunUntil(() => Find<T>() != null && Find<T>().displayed && Find<DR_Menu>() != null), SceneManager.GetActiveScene().name + " " + DrawRecord.Describe());
        // Two more frames let the screen draw before tests read DrawRecord.
        m_game.RunFrames(2);
        return Find<T>();
    }

    /// <summary>
    /// The condition, after a moment for the requests the game has made (they are answered in real time).
    /// </summary>
    static bool Wait(Func<bool> condition)
    {
        // The short real-time sleep on each check gives answers to the game's requests time to
        // arrive between frames.
        System.Threading.Thread.Sleep(5);
        return condition();
    }

    /// <summary>
    /// Runs frames until the clock sync that a start or resume makes is over (the menu waits for it).
    /// </summary>
    void Settle()
    {
        // Each check inside RunUntil sleeps 5 ms, up to the limit of 400.
        Assert.True(m_game.RunUntil(() => Wait(() => !dri.App.onTimeSynk), 400));
        m_game.RunFrames(2);
    }

    static bool Drawn(string text)
    {
        return DrawRecord.items.Any(i => i.text == text);
    }

    static DrawRecord.Item Texture(string name)
    {
        // Last, so the most recently recorded draw of that texture is used.
        return DrawRecord.items.Last(i => i.texture == name);
    }

    void TapTexture(string name)
    {
        // Fails with a description of what was drawn when the texture is missing.
        Assert.True(DrawRecord.items.Any(i => i.texture == name), DrawRecord.Describe());
        Rect r = Texture(name).rect;
        // A centre beyond the screen height is tapped at height - 1 instead, so the tap stays on
        // screen.
        m_game.Tap(r.center.x, Mathf.Min(r.center.y, UnityEngine.Screen.height - 1));
    }

    static Rect Place(ui.InspectorPos pos, DRStyle_Image image)
    {
        // Places the image's width and height in the full screen rect from the inspector position,
        // so taps can hit controls that have no text.
        return ui.UI.CalcRect(pos, image._Width, image._Height, ui.UI.screenRect);
    }

    void Tap(ui.InspectorPos pos, DRStyle_Image image)
    {
        Rect r = Place(pos, image);
        m_game.Tap(r.center.x, r.center.y);
    }

    /// <summary>
    /// Closes the windows and dialogs the map opens by itself on a visit (offers, hints).
    /// </summary>
    void CloseWindows(ui.Screen screen)
    {
        // At most five taps; each must hit Close, OK or No, or the test fails.
        for (int i = 0; i < 5 && (screen.customWindowPresent || screen.dialogPresent); ++i)
            Assert.True(m_game.TapText("Close") || m_game.TapText("OK") || m_game.TapText("No"));
    }

    void Drag(float x, float y0, float y1)
    {
        // Ys are counted from the top and turned into touch coordinates by subtracting them from
        // the screen height, with one frame per phase; Drag(500, 300, 500) moves the touch 200
        // pixels down the screen.
        EngineLoop.AddTouch(0, new Vector2(x, UnityEngine.Screen.height - y0), TouchPhase.Began);
        EngineLoop.RunFrame(GameFixture.FRAME_TIME);
        EngineLoop.AddTouch(0, new Vector2(x, UnityEngine.Screen.height - y1), TouchPhase.Moved);
        EngineLoop.RunFrame(GameFixture.FRAME_TIME);
        EngineLoop.AddTouch(0, new Vector2(x, UnityEngine.Screen.height - y1), TouchPhase.Ended);
        EngineLoop.RunFrame(GameFixture.FRAME_TIME);
    }

    static LevelState Level(int index)
    {
        return App.account.levels[index];
    }

    /// <summary>
    /// The map as a new player first sees it: no levels shown yet, no saved scroll position.
    /// </summary>
    static void ResetMapSettings()
    {
        Account.Settings settings = App.account.settings;
        // An empty list of shown levels and no saved map data, written back as a whole so the
        // account keeps the change.
        settings.map.levels = new UID[0];
        settings.map.hasData = false;
        App.account.settings = settings;
    }

    /// <summary>
    /// Gives the map levels an icon of their own (named "MapIcon_" + level id) at a place in view, and
    /// their states; the level data's own icons and places come back on Dispose.
    /// </summary>
    sealed class MapLevels : IDisposable
    {
        readonly LevelDesc[] m_levels;
        readonly DRStyle_Image[] m_icons;
        readonly Vector2[] m_places;

        public MapLevels(params LevelState.State[] states)
        {
            // Saves each level's icon and map place so Dispose can restore them.
            m_levels = App.account.levels.Select(s => s.level.GetComponent<LevelDesc>()).ToArray();
            m_icons = m_levels.Select(l => l._Icon).ToArray();
            m_places = m_levels.Select(l => new Vector2(l._MapX, l._MapY)).ToArray();
            for (int i = 0; i < m_levels.Length; ++i)
            {
                GameObject go = new GameObject("MapIcon_" + m_levels[i]._LevelID);
                // Kept over scene loads, since the menu is reloaded while the icons are in use.
                UnityEngine.Object.DontDestroyOnLoad(go);
                DRStyle_Image icon = go.AddComponent<DRStyle_Image>();
                icon._Width = icon._Height = 64;
                m_levels[i]._Icon = icon;
                // Level i goes to x = 200 + 250i, y = 900, so the first three sit at 200, 450 and
                // 700.
                m_levels[i]._MapX = 200 + 250 * i;
                m_levels[i]._MapY = 900;
                // Levels beyond the given states become Open.
                Level(i).state = i < states.Length ? states[i] : LevelState.State.Open;
            }
        }

        public void Dispose()
        {
            // Only icons and places are restored; states set in the constructor stay.
            for (int i = 0; i < m_levels.Length; ++i)
            {
                m_levels[i]._Icon = m_icons[i];
                m_levels[i]._MapX = m_places[i].x;
                m_levels[i]._MapY = m_places[i].y;
            }
        }
    }
    #endregion

    [Fact]
    public void MenuSwitchesScreensAndBackGoesWhereTheScreenSays()
    {
        Menu<Screen_Map>(MenuScreen.Map);

        // Shop replaces the map instead of opening over it.
        Assert.True(m_game.TapText("Shop"));
        m_game.RunFrames(1);
        Assert.NotNull(Find<Screen_Shop>());
        Assert.Null(Find<Screen_Map>());

        // Escape acts as back and returns to the map.
        EngineLoop.SetKeyDown(KeyCode.Escape);
        m_game.RunFrames(2);
        Assert.NotNull(Find<Screen_Map>());
        Assert.Null(Find<Screen_Shop>());

        // A Results request with no params ends on the map, with the map drawn.
        App.LoadMainMenu(MenuScreen.Results);
        m_game.RunFrames(2);
        Assert.NotNull(Find<Screen_Map>());
        Assert.Contains(DrawRecord.items, i => i.texture == "Map");
    }

    [Fact]
    public void MapLevelsOpenTheirWindowOrScreen()
    {
        // Levels 1, 2 and 3 are New, Open and Played.
        using (new MapLevels(LevelState.State.New, LevelState.State.Open, LevelState.State.Played))
        {
            ResetMapSettings();
            CloseWindows(Menu<Screen_Map>(MenuScreen.Map));
            Assert.True(m_game.RunUntil(() => DrawRecord.items.Any(i => i.texture == "MapIcon_1")));

            // A New level opens its window, and closing it marks the level Played.
            TapTexture("MapIcon_1");
            Assert.NotNull(Find<Window_Level>());
            Assert.True(Drawn("1"));
            Assert.True(m_game.TapText("Close"));
            m_game.RunFrames(2);
            Assert.Null(Find<Window_Level>());
            Assert.Equal(LevelState.State.Played, Level(0).state);

            // An Open level opens no window.
            TapTexture("MapIcon_2");
            Assert.Null(Find<Window_Level>());

            TapTexture("MapIcon_3");
            // A Played level opens the survival screen, within a limit of 5.
            Assert.True(m_game.RunUntil(() => Find<Screen_LevelSurvival>() != null, 5));

            CloseWindows(Menu<Screen_Map>(MenuScreen.Map));
            TapTexture("MapIcon_1");
            // Play from the level window loads the level's sector scene; the extra frames let it
            // start.
            Assert.True(m_game.TapText("Play"));
            Assert.True(m_game.RunUntil(() => SceneManager.GetActiveScene().name == "scene_sectors_loc1"));
            m_game.RunFrames(30);
        }
    }

    [Fact]
    public void NewLevelAppearsWithItsEffectOnlyOnTheFirstVisit()
    {
        // Both levels are New and the settings list no shown levels, so the map plays its appear
        // effect.
        using (new MapLevels(LevelState.State.New, LevelState.State.New))
        {
            ResetMapSettings();
            // Visiting Options first makes the map the next screen to load.
            Menu<Screen_Options>(MenuScreen.Options);
            App.LoadMainMenu(MenuScreen.Map);
            m_game.RunFrames(2);
            // The icon stays hidden for at least 22 frames and is drawn by 82, after which the
            // level is recorded as shown.
            Assert.DoesNotContain(DrawRecord.items, i => i.texture == "MapIcon_1");
            m_game.RunFrames(20);
            Assert.DoesNotContain(DrawRecord.items, i => i.texture == "MapIcon_1");
            m_game.RunFrames(60);
            Assert.Contains(DrawRecord.items, i => i.texture == "MapIcon_1");
            Assert.Contains(DrawRecord.items, i => i.texture == "MapIcon_2");
            Assert.Contains(new UID("1"), App.account.settings.map.levels);

            // On the second visit the icon is drawn within two frames.
            Menu<Screen_Options>(MenuScreen.Options);
            App.LoadMainMenu(MenuScreen.Map);
            m_game.RunFrames(2);
            Assert.Contains(DrawRecord.items, i => i.texture == "MapIcon_1");
        }
    }

    [Fact]
    public void LockedLocationOffersTheStoreAndTheShopOverTheMap()
    {
        Menu<Screen_Map>(MenuScreen.Map);

        // Unlock on the locked location opens its window; Shop from there opens over the map and
        // hides both the map texture and the window's text until it closes.
        Assert.True(m_game.TapText("Unlock"));
        Assert.NotNull(Find<Window_Location>());
        Assert.True(m_game.TapText("Shop"));
        Assert.NotNull(Find<Screen_Shop>());
        Assert.NotNull(Find<Screen_Map>());
        Assert.DoesNotContain(DrawRecord.items, i => i.texture == "Map");
        Assert.False(Drawn("Unlock this location"));
        Assert.True(m_game.TapText("Close"));
        Assert.Null(Find<Screen_Shop>());
        Assert.True(Drawn("Unlock this location"));
        Assert.True(m_game.TapText("Close"));
        Assert.Null(Find<Window_Location>());
        Assert.Contains(DrawRecord.items, i => i.texture == "Map");

        Assert.True(m_game.TapText("Unlock"));
        // Buy closes the window and, with in-app purchases not available, shows a notice that OK
        // dismisses.
        Assert.True(m_game.TapText("Buy"));
        Assert.Null(Find<Window_Location>());
        Assert.True(Drawn("In-app purchases are not available"));
        Assert.True(m_game.TapText("OK"));
        Assert.False(Drawn("In-app purchases are not available"));
    }

    [Fact]
    public void MapKeepsItsScrollPosition()
    {
        ResetMapSettings();
        Account.Settings settings = App.account.settings;
        // Marks every level as shown so no new-level effect runs on the map.
        settings.map.levels = App.account.levels.Select(s => s.level.GetComponent<LevelDesc>().prefabUID).ToArray();
        App.account.settings = settings;
        Menu<Screen_Map>(MenuScreen.Map);
        Rect map = Texture("Map").rect;
        // The map starts with its bottom edge at the screen's height.
        Assert.Equal(UnityEngine.Screen.height, map.yMax);

        // Dragging 200 pixels down the screen moves the map rect 200 further in y.
        Drag(500, 300, 500);
        float y = Texture("Map").rect.y;
        Assert.Equal(map.y + 200, y);

        Menu<Screen_Options>(MenuScreen.Options);
        Menu<Screen_Map>(MenuScreen.Map);
        // The position must hold within one pixel after leaving for Options and coming back.
        Assert.InRange(Texture("Map").rect.y, y - 1, y + 1);
    }

    [Fact]
    public void OptionsTabsSwitchesAndReset()
    {
        Screen_Options options = Menu<Screen_Options>(MenuScreen.Options);
        // Invite is on the tab shown first and is gone after switching to Sound.
        Assert.True(Drawn("Invite"));

        Assert.True(m_game.TapText("Sound"));
        Assert.False(Drawn("Invite"));
        bool sound = dr.Sound.soundEnabled;
        Tap(options._SoundCheckbox._Position, options._SoundCheckbox._Image);
        Assert.Equal(!sound, dr.Sound.soundEnabled);
        Rect slider = Place(options._MusicVolume._Position, options._MusicVolume._Background);
        // A tap a quarter of the way across the slider sets the music volume to 0.25, to two
        // decimals.
        m_game.Tap(slider.x + slider.width / 4, slider.center.y);
        Assert.Equal(0.25f, dr.Sound.musicVolume, 2);
        // Sound is put back for later tests.
        dr.Sound.soundEnabled = sound;

        Assert.True(m_game.TapText("Game"));
        bool swipe = App.account.settings.swipeToTurn;
        Tap(options._SwipeToTurn._Position, options._SwipeToTurn._Image);
        Assert.Equal(!swipe, App.account.settings.swipeToTurn);

        Assert.True(m_game.TapText("Privacy"));
        // Links are checked by the URL the app last asked to open.
        Assert.Equal(Constants.privacyUrl, Application.openedUrl);
        Assert.True(m_game.TapText("Support"));
        Assert.Equal(Constants.supportUrl, Application.openedUrl);

        Level(0).state = LevelState.State.Completed;
        // Reset asks first; progress changes only after Yes.
        Assert.True(m_game.TapText("Reset progress"));
        Assert.True(Drawn("to reset game progress?"));
        Assert.Equal(LevelState.State.Completed, Level(0).state);
        Assert.True(m_game.TapText("Yes"));
        Assert.Equal(LevelState.State.New, Level(0).state);
        Assert.False(Drawn("to reset game progress?"));
    }

    [Fact]
    public void OptionsTwitterFollowPaysOnceOnReturn()
    {
        Menu<Screen_Options>(MenuScreen.Options);
        int cash = App.account.money.cash;

        Assert.True(m_game.TapText("Twitter"));
        Assert.Equal(Constants.galreNex_TwitterUrl, Application.openedUrl);
        m_game.RunFrames(2);
        Assert.False(Drawn("You got a reward!"));
        // The reward comes only after a pause and resume, that is, on returning from the opened
        // link.
        EngineLoop.Pause(true);
        EngineLoop.Pause(false);
        Settle();
        Assert.True(Drawn("You got a reward!"));
        Assert.Equal(cash + 1000, App.account.money.cash);

        Assert.True(m_game.TapText("OK"));
        m_game.RunFrames(2);
        // A second follow and return pays nothing, so the reward is given once.
        Assert.True(m_game.TapText("Twitter"));
        EngineLoop.Pause(true);
        EngineLoop.Pause(false);
        Settle();
        Assert.False(Drawn("You got a reward!"));
        Assert.Equal(cash + 1000, App.account.money.cash);
    }

    [Fact]
    public void OptionsIntroStarts()
    {
        Menu<Screen_Options>(MenuScreen.Options);
        Assert.True(m_game.TapText("Game"));
        Assert.True(m_game.TapText("Intro"));
        // The Game tab's Intro loads the intro scene; the test then goes back to Options.
        Assert.True(m_game.RunUntil(() => SceneManager.GetActiveScene().name == "intro"));
        m_game.RunFrames(30);
        Menu<Screen_Options>(MenuScreen.Options);
    }

    [Fact]
    public void FpsCounterShowsTheFrameRate()
    {
        GameObject go = new GameObject("fps");
        // The object is inactive while FPS is added, so _Digits is set before the component wakes
        // on activation.
        go.SetActive(false);
        FPS fps = go.AddComponent<FPS>();
        fps._Digits = new ui.Number.InspectorParams { _Width = 80, _Height = 30 };
        go.SetActive(true);

        m_game.RunFrames(20);
        // At the fixture's frame time the counter must read 29 or 30, and still do so a frame
        // later.
        Assert.True(Drawn("29") || Drawn("30"));
        m_game.RunFrames(1);
        Assert.True(Drawn("29") || Drawn("30"));
        UnityEngine.Object.Destroy(go);
    }
}
