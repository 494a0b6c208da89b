/*
 * Drives levels through App's start, restart, pause and leave paths, and checks the level
 * instance, its sector prefabs and enemy updates. AddSectors is hooked to sceneLoaded while a
 * level starts and fills any scene_sectors_ scene with three sector objects. PlayLevel and the
 * tutorial test unhook it in finally, so later scene loads are left as they are.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Playing a level: App's loading states, the level instance, its sectors and enemies.
/// </summary>
[Collection("game")]
public class LevelTests
{
    readonly GameFixture m_game;

    public LevelTests(GameFixture game)
    {
        m_game = game;
    }

    /// <summary>
    /// What a sectors scene holds, as the engine would load it: the sector prefabs, one prepared for use.
    /// </summary>
    static void AddSectors(Scene scene, LoadSceneMode mode)
    {
        // Scenes not named scene_sectors_ get nothing.
        if (!scene.name.StartsWith("scene_sectors_"))
            return;
        Transform sectors = new GameObject("SectorPrefabs", typeof(SectorPrefabs)).transform;
        new GameObject("Start", typeof(Sector_Street)).transform.parent = sectors;
        new GameObject("Unused", typeof(Sector_Crossroads)).transform.parent = sectors;
        // The prepared sector is marked in use; the test below expects it to stay with Start,
        // while Unused is gone once the level is made.
        GameObject prepared = new GameObject("Prepared", typeof(SectorPrepared));
        prepared.GetComponent<SectorPrepared>().inUse = true;
        prepared.transform.parent = sectors;
    }

    /// <summary>
    /// Starts the level from the menu and runs until the Game state has made its instance.
    /// </summary>
    internal static LevelDesc PlayLevel(GameFixture game, LevelDesc level)
    {
        game.ShowScreenPastBonus(DR_Menu.MenuScreen.Map);
        SceneManager.sceneLoaded += AddSectors;
        try
        {
            App.StartGameLevel(level);
            // RunUntil fails the assert if no level instance appears within its limit.
            Assert.True(game.RunUntil(() => App.currentLevel != null));
        }
        finally
        {
            // Unhooked even on failure, so later scene loads get no extra sectors.
            SceneManager.sceneLoaded -= AddSectors;
        }
        return App.currentLevel;
    }

    [Fact]
    public void PlayRestartPauseAndLeaveALevel()
    {
        GameObject prefab = new GameObject("Level_Test");
        // The prefab and its start sector are kept over scene loads and destroyed by hand at the
        // end.
        Object.DontDestroyOnLoad(prefab);
        LevelDesc level = prefab.AddComponent<LevelDesc>();
        level._GeneratedLevel = prefab.AddComponent<GeneratedLevel>();
        // City_Night leads to the scene_sectors_loc1 scene asserted below.
        level._GeneratedLevel._Scene = GeneratedLevel.Scene.City_Night;
        level._GeneratedLevel._StartSector = new GameObject("Start");
        Object.DontDestroyOnLoad(level._GeneratedLevel._StartSector);
        // Clears the engine log so the exception check at the end sees only this test.
        EngineLoop.ClearLog();

        LevelDesc instance = PlayLevel(m_game, level);

        Assert.Equal("scene_sectors_loc1", SceneManager.GetActiveScene().name);
        // The app plays an instance, not the prefab passed in.
        Assert.NotSame(level, instance);
        Transform sectors = Object.FindObjectOfType<dr.SectorPrefabs>().transform;
        Assert.Equal(new[] { "Start", "Prepared" }, sectors.Cast<Transform>().Select(t => t.name));

        CombatTests.TestZombie enemy = new GameObject("enemy").AddComponent<CombatTests.TestZombie>();
        App.enemies.AddEnemy(enemy);
        m_game.RunFrames(3);
        // A registered enemy gets the frame time on each of three frames, so its total is 3 ×
        // FRAME_TIME to three decimals.
        Assert.Equal(3 * GameFixture.FRAME_TIME, enemy.updated, 3);

        GameObject decal = new GameObject("decal");
        GameObject kept = new GameObject("kept");
        // With true the object is removed on restart; with false it stays until the level itself
        // is left.
        instance.AddLightProbeObject(decal, true);
        instance.AddLightProbeObject(kept, false);
        dr.LevelStates states = App.LStates;
        App.RestartCurrentGameLevel();
        m_game.RunFrames(1);
        // A restart builds new level states but keeps the same level instance.
        Assert.NotSame(states, App.LStates);
        Assert.Same(instance, App.currentLevel);
        // Unity's == reports destroyed objects as null, which is how removal is checked here.
        Assert.True(decal == null);
        Assert.False(kept == null);

        EngineLoop.Pause(true);
        EngineLoop.Pause(false);
        m_game.RunFrames(1);
        Assert.Same(instance, App.currentLevel);

        App.LoadMainMenu(DR_Menu.MenuScreen.Map);
        Assert.True(m_game.RunUntil(() => App.onMenu));
        Assert.Null(App.currentLevel);
        // Leaving destroys the instance and, with it, the kept light probe object.
        Assert.True(instance == null);
        Assert.True(kept == null);
        Assert.DoesNotContain(EngineLoop.log, l => l.type == LogType.Exception);
        Object.Destroy(level._GeneratedLevel._StartSector);
        Object.Destroy(prefab);
    }

    [Fact]
    public void TheOptionsTutorialButtonStartsTheTutorialLevel()
    {
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Options);
        // Tutorial sits on the Game tab.
        Assert.True(m_game.TapText("Game"));
        SceneManager.sceneLoaded += AddSectors;
        try
        {
            Assert.True(m_game.TapText("Tutorial"));
            Assert.True(m_game.RunUntil(() => App.currentLevel != null));
        }
        finally
        {
            SceneManager.sceneLoaded -= AddSectors;
        }

        Assert.Equal("scene_sectors_tutorial", SceneManager.GetActiveScene().name);
        Assert.Equal("tutorial", App.currentLevel._LevelID);
        App.LoadMainMenu(DR_Menu.MenuScreen.Map);
        Assert.True(m_game.RunUntil(() => App.onMenu));
    }
}
