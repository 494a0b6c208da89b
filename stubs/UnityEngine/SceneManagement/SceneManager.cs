// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// How a scene is loaded.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    /// <summary>
    /// Scene loading. A load happens after the current frame: objects not kept by DontDestroyOnLoad are destroyed,
    /// the active scene takes the new name and sceneLoaded is raised. The first active scene is "boot".
    /// </summary>
    public static class SceneManager
    {
        #region Fields
        const string InitialScene = "boot";

        static Scene m_active = new Scene(InitialScene, 1);
        static int m_nextHandle = 2;
        #endregion

        #region Events
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        #endregion

        #region Methods
        public static Scene GetActiveScene()
        {
            return m_active;
        }

        /// <summary>Asks for the scene to be loaded after the current frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                Debug.LogError("LoadSceneAsync: no scene name given");
                return null;
            }
            return EngineLoop.RequestSceneLoad(sceneName, mode);
        }

        /// <summary>Same as LoadSceneAsync: the load happens after the current frame.</summary>
        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LoadSceneAsync(sceneName, mode);
        }
        #endregion

        #region Driver
        internal static Scene Open(string sceneName, LoadSceneMode mode)
        {
            Scene scene = new Scene(sceneName, m_nextHandle++);
            if (mode == LoadSceneMode.Single)
                m_active = scene;
            return scene;
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler == null)
                return;
            foreach (Action<Scene, LoadSceneMode> h in handler.GetInvocationList())
            {
                try
                {
                    h(scene, mode);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    if (EngineLoop.rethrowExceptions)
                        throw;
                }
            }
        }

        internal static void Reset()
        {
            m_active = new Scene(InitialScene, 1);
            m_nextHandle = 2;
            sceneLoaded = null;
        }
        #endregion
    }
}
