using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game per test process, as on a device: App's state is static, so it starts once, with its own preferences file,
/// and the tests that need it share it.
/// </summary>
public sealed class GameFixture
{
    public const float FRAME_TIME = 1f / 30f;

    public GameFixture()
    {
        Environment.SetEnvironmentVariable("PROGRAM_PREFS_FILE", Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N") + ".json"));
        EngineLoop.Reset();
        EngineLoop.logToConsole = false;
        EngineLoop.SetScreenSize(1024, 768);
        SceneManager.sceneLoaded += OnSceneLoaded;
        App.Start();
    }

    /// <summary>
    /// Runs frames until the condition holds; false when it does not within the given count.
    /// </summary>
    public bool RunUntil(Func<bool> condition, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames; ++i)
        {
            if (condition())
                return true;
            EngineLoop.RunFrame(FRAME_TIME);
        }
        return condition();
    }

    /// <summary>
    /// Runs frames until the condition holds, giving a server on this machine up to 5 s of real time to answer.
    /// </summary>
    public bool RunUntilAnswered(Func<bool> condition)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(5);
        while (!condition() && DateTime.UtcNow < end)
        {
            RunFrames(1);
            Thread.Sleep(5);
        }
        return condition();
    }

    public void RunFrames(int count)
    {
        EngineLoop.RunFrames(count, FRAME_TIME);
    }

    /// <summary>
    /// App's state, which it keeps private.
    /// </summary>
    public static string appState
    {
        get { return typeof(App).GetField("m_state", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null).ToString(); }
    }

    /// <summary>
    /// Waits until no scene is loading (a menu screen asked for during a load is lost, as on a device), then goes to
    /// the menu screen and runs frames until the menu shows it.
    /// </summary>
    public void ShowScreen(DR_Menu.MenuScreen screen, object param = null)
    {
        RunUntil(() => appState == "Menu" || appState == "Intro" || appState == "Game");
        App.LoadMainMenu(screen, param);
        RunUntil(() => App.onMenu);
        RunFrames(10);
    }

    /// <summary>
    /// Shows the menu screen as a player reaches it: a daily bonus that breaks in first is taken.
    /// </summary>
    public void ShowScreenPastBonus(DR_Menu.MenuScreen screen, object param = null)
    {
        ShowScreen(screen, param);
        if (TapText("Take"))
            ShowScreen(screen, param);
    }

    /// <summary>
    /// A finger down and up at X, Y in pixels from the top left, as the draw record gives them.
    /// </summary>
    public void Tap(float x, float y)
    {
        Vector2 position = new Vector2(x, Screen.height - y);
        EngineLoop.AddTouch(0, position, TouchPhase.Began);
        EngineLoop.RunFrame(FRAME_TIME);
        EngineLoop.AddTouch(0, position, TouchPhase.Ended);
        EngineLoop.RunFrame(FRAME_TIME);
    }

    /// <summary>
    /// Taps the middle of the last drawn label with this text; false when none was drawn.
    /// </summary>
    public bool TapText(string text)
    {
        for (int i = DrawRecord.items.Count - 1; i >= 0; --i)
        {
            DrawRecord.Item item = DrawRecord.items[i];
            if (item.text == text)
            {
                Tap(item.rect.x + item.rect.width / 2, item.rect.y + item.rect.height / 2);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// What the menu and intro scenes hold, as the host puts it there.
    /// </summary>
    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "menu")
            UnityEngine.Object.Instantiate(Resources.Load<DR_Menu>("Menu/Menu"));
        else if (scene.name == "intro")
            UnityEngine.Object.Instantiate(Resources.Load<Intro>("Intro/Intro"));
    }
}

[CollectionDefinition("game")]
public sealed class GameCollection : ICollectionFixture<GameFixture>
{
}
