using System;
using UnityEngine;
using dr;
using dr.ex;

/// <summary>
/// Core services shared by the game: device info, clocks, preferences, account, social and music.
/// Every member is static; dri.App forwards to them.
/// </summary>
public class DR_APP : MonoBehaviour
{
    #region Device

    public static string deviceID { get { return SystemInfo.deviceUniqueIdentifier; } }
    public static string deviceName { get { return SystemInfo.deviceName; } }
    public static string deviceModel { get { return SystemInfo.deviceModel; } }
    /// <summary>
    /// The version given to InitializeCore ("none" before it).
    /// </summary>
    public static string bundleVersion { get { return m_bundleVersion; } }

    #endregion

    #region Services

    public static GlobalParams globalParams { get { return m_globalParams; } }
    public static Account account { get { return m_account; } }
    public static Social social { get { return m_social; } }
    public static PlayerPreferences prefs { get { return PlayerPreferences.instance; } }

    /// <summary>
    /// The same objects the global App holds.
    /// </summary>
    public static InAppPurchase_Unity InApp { get { return global::App.InApp; } }
    public static bool hasInternetConnection { get { return global::App.hasInternetConnection; } }
    public static Opponents opponents { get { return global::App.opponents; } }

    #endregion

    #region Time

    /// <summary>
    /// Game time stops while the game is paused; real time never stops.
    /// </summary>
    public static float gameDeltaTime { get { return m_gameDeltaTime; } }
    public static float gameTime { get { return m_gameTime; } }
    /// <summary>
    /// Game time since the last PrepareSectorPrefabs (a level start).
    /// </summary>
    public static float levelTime { get { return m_gameTime - m_levelStartTime; } }
    public static float realDeltaTime { get { return m_realDeltaTime; } }
    public static float realTime { get { return m_realTime; } }
    public static bool gamePaused { get { return m_gamePaused; } }

    /// <summary>
    /// The clock's time, or the device's UTC time before InitializeCore.
    /// </summary>
    public static DateTime timeUTC { get { return m_time != null ? m_time.timeUTC : DateTime.UtcNow; } }
    public static bool hasServerTime { get { return m_time != null && m_time.hasServerTime; } }
    public static bool onTimeSynk { get { return m_time != null && m_time.onTimeSynk; } }

    #endregion

    #region Core

    /// <summary>
    /// Loads the preferences, starts the clock and creates the account and the social service.
    /// </summary>
    public static void InitializeCore(dri.App.InitData data)
    {
        m_bundleVersion = data.bundleVersion;

        prefs.Load();

        m_time = new dr.Time();
        m_time.Init();

        m_globalParams = Resources.Load<GlobalParams>("Core/GlobalParams");
        m_account = new Account();
        m_social = new Social(new SocialPlatform());
    }

    /// <summary>
    /// Replaces the shared prefs with data from the server; on success the account is rebuilt from them.
    /// </summary>
    public static bool Reload(string data)
    {
        if (!prefs.LoadFromServer(data))
            return false;

        m_account = new Account();
        return true;
    }

    public static void AuthenticateSocial()
    {
        m_social.Authenticate();
    }

    public static void Account_ResetToInitial()
    {
        m_account.ResetProgress();
    }

    public static void PauseGame(bool pause)
    {
        m_gamePaused = pause;
    }

    /// <summary>
    /// Returns the loaded scene's SectorPrefabs object, or null; a level starts here, so the level time restarts.
    /// </summary>
    public static GameObject PrepareSectorPrefabs()
    {
        m_levelStartTime = m_gameTime;

        SectorPrefabs sp = FindObjectOfType(typeof(SectorPrefabs)) as SectorPrefabs;
        return sp ? sp.gameObject : null;
    }

    public static void CollectGarbage()
    {
        GC.Collect();
    }

    #endregion

    #region Frame and application events

    /// <summary>
    /// Advances the timers and the clock.
    /// </summary>
    public static void OnBeginFrame()
    {
        float now = UnityEngine.Time.realtimeSinceStartup;
        m_realDeltaTime = now - m_realTime;
        m_realTime = now;

        m_gameDeltaTime = m_gamePaused ? 0f : UnityEngine.Time.deltaTime;
        m_gameTime += m_gameDeltaTime;

        if (m_time != null)
            m_time.ManualUpdate();
    }

    /// <summary>
    /// Advances the music fades.
    /// </summary>
    public static void OnEndFrame()
    {
        Sound.ManualUpdate(m_realDeltaTime);
    }

    /// <summary>
    /// Saves the settings and the prefs on pause and hands the event to the clock and the statistics systems.
    /// </summary>
    public static void OnApplicationPause(bool pause)
    {
        if (m_time == null)
            return;

        if (pause)
            m_account.SaveSettings();

        m_time.OnPause(pause);
        StatSystem.OnApplicationPause(pause);
    }

    public static void OnApplicationQuit()
    {
        if (m_time == null)
            return;

        m_account.SaveSettings();
        StatSystem.OnApplicationQuit();
    }

    #endregion

    #region Music

    /// <summary>
    /// Would play the global params' game music; GlobalParams holds none, so the game plays no music of its own.
    /// </summary>
    public static void PlayGameMusic(float crossfadeTime)
    {
    }

    public static void FadeMusic(float fadeTime)
    {
        Sound.FadeMusic(fadeTime);
    }

    public static void StopMusic()
    {
        Sound.StopMusic();
    }

    #endregion

    #region Private Data

    static string m_bundleVersion = "none";

    static GlobalParams m_globalParams = null;
    static Account m_account = null;
    static Social m_social = null;
    static dr.Time m_time = null;

    static float m_gameDeltaTime = 0f;
    static float m_gameTime = 0f;
    static float m_levelStartTime = 0f;
    static float m_realDeltaTime = 0f;
    static float m_realTime = 0f;
    static bool m_gamePaused = false;

    #endregion
}
