/*
 * Static facade over DR_APP: every member forwards to the DR_APP member of the same name and adds
 * no logic. Public members cover device data, time, logging, statistics and game pause. Protected
 * members let a derived class drive initialization, frame hooks, pause and quit, social
 * authentication, music and memory cleanup. PlayerPreferences reads timeUTC through this class
 * when it stamps version fields.
 */
using UnityEngine;
using System;
using dr;
using dr.ex; 

namespace dri
{
    /// <summary>
    /// Базовый объект игры, реализующий все общие сервисы.
    /// </summary> 
    public class App : DR_APP
    {
        /// <summary>
        /// Settings passed to InitializeCore; unset fields default to normal quality and the bundle
        /// version "none".
        /// </summary>
        public class InitData
        {
            public bool lowQuality = false;
            public string bundleVersion = "none";

            public InitData() { }
        }

        #region App-specific APIs

        public App() {}

        public static string deviceID { get { return DR_APP.deviceID; } }
        public static string deviceName { get { return DR_APP.deviceName; } }
        public static string deviceModel { get { return DR_APP.deviceModel; } }
        public static string bundleVersion { get { return DR_APP.bundleVersion; } }

        public static GlobalParams globalParams { get { return DR_APP.globalParams; } }
        public static Account account { get { return DR_APP.account; } }
        public static Social social { get { return DR_APP.social; } }

        public static PlayerPreferences prefs { get { return DR_APP.prefs; } }

        public static float gameDeltaTime { get { return DR_APP.gameDeltaTime; } }
        public static float gameTime { get { return DR_APP.gameTime; } }
        public static float levelTime { get { return DR_APP.levelTime; } }
        public static float realDeltaTime { get { return DR_APP.realDeltaTime; } }
        public static float realTime { get { return DR_APP.realTime; } }
		/// <summary>
		/// The clock that PlayerPreferences.SetVersionParams uses for version times and the GUID.
		/// </summary>
		public static DateTime timeUTC { get { return DR_APP.timeUTC;} }
		public static bool hasServerTime { get { return DR_APP.hasServerTime; }}
        public static bool onTimeSynk { get { return DR_APP.onTimeSynk; } }

        public static bool gamePaused { get { return DR_APP.gamePaused; } }
        
        public static void Log(string message)             { DR_LOG.Log(message); }
        public static void Warning(string warning)         { DR_LOG.Warning(warning); }
        public static void Error(string error)             { DR_LOG.Error(error); }

        public static void Stat_AddSystem(dr.stat.IStatisticsSystem statSystem) { StatSystem.AddSystem(statSystem); }
        public static void Stat_SendCheckedInstall() { StatSystem.SendCheckedInstall(); }

        /// <summary>
        /// Protected, so only derived classes start the core services.
        /// </summary>
        protected static void InitializeCore(InitData data) { DR_APP.InitializeCore(data); }
        protected static void AuthenticateSocial() { DR_APP.AuthenticateSocial(); }
        public static void Account_ResetToInitial() { DR_APP.Account_ResetToInitial(); }

        public static bool Reload(string data) { return DR_APP.Reload(data); }

        protected static void OnBeginFrame() { DR_APP.OnBeginFrame(); }
        protected static void OnEndFrame() { DR_APP.OnEndFrame(); }
        /// <summary>
        /// These lifecycle forwards are static and protected, so a derived class has to call them
        /// from its own handlers.
        /// </summary>
        protected static void OnApplicationPause(bool pause)   { DR_APP.OnApplicationPause(pause); }
        protected static void OnApplicationQuit()              { DR_APP.OnApplicationQuit(); }

        public static void PauseGame(bool pause) { DR_APP.PauseGame(pause); }

        protected static GameObject PrepareSectorPrefabs() { return DR_APP.PrepareSectorPrefabs(); }
        protected static void CollectGarbage() { DR_APP.CollectGarbage(); }
        protected static void PlayGameMusic(float crossfadeTime) { DR_APP.PlayGameMusic(crossfadeTime); }
        protected static void FadeMusic(float fadeTime) { DR_APP.FadeMusic(fadeTime); }
        protected static void StopMusic() { DR_APP.StopMusic(); }
        #endregion
    }
}
