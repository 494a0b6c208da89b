using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part of the game: it plays what the engine and the device do. It sets the screen, starts the app as the
/// first scene would, runs frames, fills the scenes the game loads, and reads the device's input from standard input.
/// </summary>
public static class Host
{
    #region Settings
    const float FRAME_TIME = 1f / 30f;
    const int SCREEN_WIDTH = 1024;
    const int SCREEN_HEIGHT = 768;
    #endregion

    public static void Main()
    {
        EngineLoop.SetScreenSize(SCREEN_WIDTH, SCREEN_HEIGHT);
        SceneManager.sceneLoaded += OnSceneLoaded;
        App.Start();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!RunCommand(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                break;
        }
        EngineLoop.Quit();
    }

    /// <summary>
    /// Puts into a loaded scene what the scene holds: the menu scene holds the menu, the intro scene the intro, a
    /// location's sectors scene its street sectors (one prepared for use).
    /// </summary>
    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Console.WriteLine("scene loaded: " + scene.name);
        if (scene.name == "menu")
            UnityEngine.Object.Instantiate(Resources.Load<DR_Menu>("Menu/Menu"));
        else if (scene.name == "intro")
            UnityEngine.Object.Instantiate(Resources.Load<Intro>("Intro/Intro"));
        else if (scene.name.StartsWith("scene_sectors_"))
        {
            GameObject sectors = new GameObject("SectorPrefabs", typeof(SectorPrefabs));
            GameObject prepared = new GameObject("Street_Prepared", typeof(Sector_Street), typeof(SectorPrepared));
            prepared.GetComponent<SectorPrepared>().inUse = true;
            prepared.transform.parent = sectors.transform;
            new GameObject("Street", typeof(Sector_Street)).transform.parent = sectors.transform;
            new GameObject("Crossroads", typeof(Sector_Crossroads)).transform.parent = sectors.transform;
        }
    }

    /// <summary>
    /// Runs one command; false on quit.
    /// </summary>
    static bool RunCommand(string[] args)
    {
        if (args.Length == 0)
            return true;

        switch (args[0])
        {
            case "frames":
                EngineLoop.RunFrames(args.Length > 1 ? int.Parse(args[1]) : 1, FRAME_TIME);
                break;
            case "tap":
                Tap(ParsePoint(args, 1));
                break;
            case "drag":
                Drag(ParsePoint(args, 1), ParsePoint(args, 3));
                break;
            case "back":
                EngineLoop.SetKeyDown(KeyCode.Escape);
                EngineLoop.RunFrame(FRAME_TIME);
                break;
            case "pause":
                EngineLoop.Pause(true);
                break;
            case "resume":
                EngineLoop.Pause(false);
                break;
            case "show":
                App.LoadMainMenu((DR_Menu.MenuScreen)Enum.Parse(typeof(DR_Menu.MenuScreen), args[1], true));
                break;
            case "screen":
                Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                Console.WriteLine(DrawRecord.Describe());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: frames N, tap X Y, drag X1 Y1 X2 Y2, back, pause, resume, show SCREEN, screen, quit");
                break;
        }
        return true;
    }

    /// <summary>
    /// The point at args[index], args[index + 1] in screen pixels from the top left, as the screen command prints them.
    /// </summary>
    static Vector2 ParsePoint(string[] args, int index)
    {
        return new Vector2(float.Parse(args[index], CultureInfo.InvariantCulture), Screen.height - float.Parse(args[index + 1], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// A finger down and up at the point.
    /// </summary>
    static void Tap(Vector2 position)
    {
        EngineLoop.AddTouch(0, position, TouchPhase.Began);
        EngineLoop.RunFrame(FRAME_TIME);
        EngineLoop.AddTouch(0, position, TouchPhase.Ended);
        EngineLoop.RunFrame(FRAME_TIME);
    }

    /// <summary>
    /// A finger down at one point, moved to the other over ten frames, and up there.
    /// </summary>
    static void Drag(Vector2 from, Vector2 to)
    {
        EngineLoop.AddTouch(0, from, TouchPhase.Began);
        EngineLoop.RunFrame(FRAME_TIME);
        for (int i = 1; i <= 10; ++i)
        {
            EngineLoop.AddTouch(0, from + (to - from) * (i / 10f), TouchPhase.Moved);
            EngineLoop.RunFrame(FRAME_TIME);
        }
        EngineLoop.AddTouch(0, to, TouchPhase.Ended);
        EngineLoop.RunFrame(FRAME_TIME);
    }
}
