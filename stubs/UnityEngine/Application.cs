// Part of the plain stand-in for the Unity engine.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>
    /// Platforms (values as in Unity).
    /// </summary>
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    /// <summary>
    /// The running application: paths, platform, URL opening and quitting.
    /// </summary>
    public static class Application
    {
        #region Types
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        #endregion

        #region Fields
        static ThreadPriority m_backgroundLoadingPriority = ThreadPriority.Normal;
        #endregion

        #region Properties
        public static ThreadPriority backgroundLoadingPriority
        {
            get { return m_backgroundLoadingPriority; }
            set { m_backgroundLoadingPriority = value; }
        }

        /// <summary>The desktop platform this runs on.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                    return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>A writable folder kept between runs: the user's temp folder / Program / data.</summary>
        public static string persistentDataPath
        {
            get { return Folder("data"); }
        }

        /// <summary>A writable cache folder: the user's temp folder / Program / cache.</summary>
        public static string temporaryCachePath
        {
            get { return Folder("cache"); }
        }

        static string Folder(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), "Program", name);
            Directory.CreateDirectory(path);
            return path;
        }
        #endregion

        #region Events
        /// <summary>Raised for every line logged through Debug.</summary>
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
                handler(condition, stackTrace, type);
        }
        #endregion

        #region Methods
        /// <summary>Records the URL (EngineLoop.openedUrl); nothing is opened.</summary>
        public static void OpenURL(string url)
        {
            EngineLoop.SetOpenedUrl(url);
        }

        /// <summary>Records the request (EngineLoop.quitRequested); the host decides when to stop.</summary>
        public static void Quit()
        {
            EngineLoop.RequestQuit();
        }
        #endregion
    }
}
