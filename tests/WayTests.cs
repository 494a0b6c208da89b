/*
 * Follows a player's way in two forms. One is whole runs of the separate Host program, driven by
 * text commands on its input and judged by its printed output. The other is a level played inside
 * the shared game fixture. Each host run gets its own prefs file, so a second run with the same
 * file sees what the first one saved; the tests delete the file afterwards. The level test raises
 * the ad experience only for its check and restores it to the mission rank in a finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using ChartboostSDK;
using pellavel.ads;
using UnityEngine;
using Xunit;

/// <summary>
/// A player's way through the game: the boot's images, the intro's end, leaving the tutorial and a level.
/// </summary>
[Collection("game")]
public class WayTests
{
    readonly GameFixture m_game;

    public WayTests(GameFixture game)
    {
        m_game = game;
    }

    /// <summary>
    /// Runs the host (examples/Host) with its own prefs file and these commands; returns what it printed.
    /// </summary>
    internal static string RunHost(string prefs, string commands)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "Host.dll") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true };
        // The prefs path is passed through the environment. Any www redirect inherited from the
        // test process is removed, so the host does not get it.
        info.Environment["PROGRAM_PREFS_FILE"] = prefs;
        info.Environment.Remove("PROGRAM_WWW_REDIRECT");
        using (Process host = Process.Start(info))
        {
            // Appending quit and closing input lets the host end, so ReadToEnd returns.
            host.StandardInput.Write(commands + "\nquit\n");
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }
    }

    internal static string NewPrefsFile()
    {
        // A GUID name keeps repeated or parallel runs from sharing prefs.
        return Path.Combine(Path.GetTempPath(), "program-way-" + Guid.NewGuid().ToString("N") + ".json");
    }

    [Fact]
    public void TheBootDrawsTheLogoLoadingUnderTheFadingOverlay()
    {
        string prefs = NewPrefsFile();
        string output = RunHost(prefs, "frames 10\nscreen");
        File.Delete(prefs);
        // After ten frames, the dump lists the loading image at index 0 and the fade overlay at
        // index 1, with an alpha written as 0 followed by decimals.
        Assert.Matches(@"0 texture \[0,0 1024x768\] Loading_jalroDex\s+1 texture \[0,0 1024x768\] Fade alpha 0\.\d+\s", output);
    }

    [Fact]
    public void AFirstStartGoesIntroTapTutorialBackMapAndTheNextStartToTheMainScreen()
    {
        string prefs = NewPrefsFile();
        try
        {
            // Taps the screen centre during the intro, backs out of the tutorial, then taps 60
            // pixels below centre, and finally expects the Map screen.
            string first = RunHost(prefs, "frames 200\nscreen\ntap 512 384\nframes 60\nback\nframes 60\ntap 512 444\nframes 30\nscreen");
            Assert.Matches(@"(?s)scene loaded: intro.*\] Intro\s.*scene loaded: scene_sectors_tutorial.*scene loaded: menu.*\] Map\s", first);

            // Reusing the same prefs file, the second start skips the intro and tutorial and opens
            // the main menu.
            string second = RunHost(prefs, "frames 200\nscreen");
            Assert.Contains("scene loaded: menu", second);
            Assert.DoesNotContain("intro", second);
            Assert.DoesNotContain("tutorial", second);
            Assert.DoesNotContain("] Map", second);
            Assert.Contains("\"Main menu\"", second);
        }
        finally
        {
            File.Delete(prefs);
        }
    }

    [Fact]
    public void BackInALevelLoadsTheReturnToMapAdAndGoesToTheMap()
    {
        LevelTests.PlayLevel(m_game, Resources.Load<LevelDesc>("Levels/Level_01"));
        // With experience 100, the back key is expected to load the return-to-map interstitial.
        // The finally block puts the mission rank back even if an assert fails.
        AdManager.SetExperience(100);
        try
        {
            EngineLoop.SetKeyDown(KeyCode.Escape);
            m_game.RunFrames(1);
            Assert.True(ChartboostSDK.Chartboost.hasInterstitial(CBLocation.GameScreen));
            // The map must appear, and the interstitial must no longer be loaded.
            Assert.True(m_game.RunUntil(() => UnityEngine.Object.FindObjectOfType<Screen_Map>() != null && !ChartboostSDK.Chartboost.hasInterstitial(CBLocation.GameScreen)));
        }
        finally
        {
            AdManager.SetExperience(App.account.mission.rank);
        }
    }
}
