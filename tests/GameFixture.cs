using System;
using System.IO;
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
    /// What the menu scene holds, as the host puts it there.
    /// </summary>
    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "menu")
            UnityEngine.Object.Instantiate(Resources.Load<DR_Menu>("Menu/Menu"));
    }
}

[CollectionDefinition("game")]
public sealed class GameCollection : ICollectionFixture<GameFixture>
{
}
