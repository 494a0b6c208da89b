// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's frame driver for the host and the tests; not part of Unity's API.
    /// <para>RunFrame(dt) runs one frame: time advances (Time.timeScale scales deltaTime), the draw record is cleared,
    /// physics steps, Start runs for new components, then Update, coroutines, LateUpdate, end-of-frame destroys,
    /// pending scene loads, and the input set for the frame is cleared.</para>
    /// <para>Pause/Quit send OnApplicationPause/OnApplicationQuit; Reset destroys everything and clears all static state.</para>
    /// <para>Input for the next frame: SetKeyDown, SetKey, SetKeyUp, AddTouch, SetMousePosition, SetMouseButton(Down/Up).
    /// Observations: log, openedUrl, activityIndicatorVisible, quitRequested, isPaused, sceneObjects.</para>
    /// <para>Environment: PROGRAM_PREFS_FILE (PlayerPrefs file), PROGRAM_WWW_REDIRECT (server all WWW requests go to).</para>
    /// </summary>
    public static class EngineLoop
    {
        #region Types
        /// <summary>One line written through Debug.</summary>
        public struct LogEntry
        {
            public LogType type;
            public string message;

            public override string ToString()
            {
                return type + ": " + message;
            }
        }

        struct PendingDestroy
        {
            public Object target;
            public float due;
        }

        struct PendingLoad
        {
            public string scene;
            public LoadSceneMode mode;
            public AsyncOperation operation;
        }
        #endregion

        #region Fields
        const int MaxLogEntries = 10000;

        static readonly List<GameObject> m_sceneObjects = new List<GameObject>();
        static readonly List<PendingDestroy> m_pendingDestroys = new List<PendingDestroy>();
        static readonly List<PendingLoad> m_pendingLoads = new List<PendingLoad>();
        static readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        static readonly List<LogEntry> m_log = new List<LogEntry>();
        static string m_openedUrl;
        static bool m_activityIndicatorVisible;
        static bool m_quitRequested;
        static bool m_paused;
        static bool m_debugBuild;
        static string m_resourcesRoot;

        /// <summary>Whether Debug lines are also written to the console (default true).</summary>
        public static bool logToConsole = true;

        /// <summary>Whether an exception thrown by a message or coroutine is rethrown after being logged (default false: logged only, as in Unity).</summary>
        public static bool rethrowExceptions;
        #endregion

        #region Frame
        /// <summary>Runs one frame of <paramref name="deltaTime"/> seconds (before Time.timeScale).</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime < 0f ? 0f : deltaTime);
            DrawRecord.Clear();
            Physics.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!IsRunnable(b) || b.started)
                    continue;
                b.started = true;
                IEnumerator routine = Messages.Invoke(b, "Start") as IEnumerator;
                if (routine != null)
                    StartCoroutine(b, routine);
            }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && IsRunnable(b))
                    Messages.Invoke(b, "Update");
            StepCoroutines();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && IsRunnable(b))
                    Messages.Invoke(b, "LateUpdate");
            ProcessDestroys();
            ProcessSceneLoads();
            m_sceneObjects.RemoveAll(go => go.isDestroyed);
            Input.EndFrame();
        }

        /// <summary>Runs <paramref name="count"/> frames of <paramref name="deltaTime"/> seconds each.</summary>
        public static void RunFrames(int count, float deltaTime)
        {
            for (int i = 0; i < count; i++)
                RunFrame(deltaTime);
        }

        /// <summary>Sends OnApplicationPause(paused) to all scene objects.</summary>
        public static void Pause(bool paused)
        {
            m_paused = paused;
            foreach (MonoBehaviour b in Behaviours())
                if (b.awoken && Object.IsAlive(b) && b.gameObject.activeInHierarchy)
                    Messages.Invoke(b, "OnApplicationPause", paused);
        }

        /// <summary>Sends OnApplicationQuit to all scene objects and saves PlayerPrefs.</summary>
        public static void Quit()
        {
            m_quitRequested = true;
            foreach (MonoBehaviour b in Behaviours())
                if (b.awoken && Object.IsAlive(b) && b.gameObject.activeInHierarchy)
                    Messages.Invoke(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Destroys every object (no messages) and clears all static state, so a test can start fresh: scene,
        /// pending destroys and loads, coroutines, cached assets, PlayerPrefs read, input, draw record, log, Time, Screen,
        /// active scene and sceneLoaded handlers. The driver options (logToConsole, rethrowExceptions, resourcesRoot) stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in m_sceneObjects)
            {
                foreach (Component c in go.components)
                    c.MarkDestroyed();
                go.MarkDestroyed();
            }
            m_sceneObjects.Clear();
            m_pendingDestroys.Clear();
            m_pendingLoads.Clear();
            foreach (Coroutine c in m_coroutines)
                c.Stop();
            m_coroutines.Clear();
            m_log.Clear();
            m_openedUrl = null;
            m_activityIndicatorVisible = false;
            m_quitRequested = false;
            m_paused = false;
            m_debugBuild = false;
            AssetReader.Clear();
            PlayerPrefs.Forget();
            Input.Clear();
            DrawRecord.Clear();
            Time.Reset();
            Screen.Reset();
            SceneManager.Reset();
            Physics.Reset();
            GUI.color = Color.white;
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Application.backgroundLoadingPriority = ThreadPriority.Normal;
        }
        #endregion

        #region Host settings
        /// <summary>Sets Screen.width and Screen.height.</summary>
        public static void SetScreenSize(int width, int height)
        {
            Screen.SetSize(width, height);
        }

        /// <summary>Sets Screen.dpi.</summary>
        public static void SetScreenDpi(float dpi)
        {
            Screen.SetDpi(dpi);
        }

        /// <summary>Sets Debug.isDebugBuild.</summary>
        public static void SetDebugBuild(bool debugBuild)
        {
            m_debugBuild = debugBuild;
        }

        internal static bool debugBuild
        {
            get { return m_debugBuild; }
        }

        /// <summary>The folder Resources.Load reads (default: "Resources" next to the running assembly).</summary>
        public static string resourcesRoot
        {
            get { return m_resourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set
            {
                m_resourcesRoot = value;
                AssetReader.Clear();
            }
        }
        #endregion

        #region Input
        /// <summary>The key goes down (and is held) during the next frame.</summary>
        public static void SetKeyDown(KeyCode key)
        {
            Input.SetKey(key, true, true, false);
        }

        /// <summary>The key is held during the next frame.</summary>
        public static void SetKey(KeyCode key)
        {
            Input.SetKey(key, false, true, false);
        }

        /// <summary>The key is released during the next frame.</summary>
        public static void SetKeyUp(KeyCode key)
        {
            Input.SetKey(key, false, false, true);
        }

        /// <summary>Adds a touch to the next frame.</summary>
        public static void AddTouch(Touch touch)
        {
            Input.AddTouch(touch);
        }

        public static void AddTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            Touch t = new Touch();
            t.fingerId = fingerId;
            t.position = position;
            t.rawPosition = position;
            t.phase = phase;
            t.tapCount = 1;
            Input.AddTouch(t);
        }

        /// <summary>Sets Input.mousePosition (kept until changed).</summary>
        public static void SetMousePosition(Vector3 position)
        {
            Input.SetMousePosition(position);
        }

        /// <summary>The mouse button goes down (and is held) during the next frame.</summary>
        public static void SetMouseButtonDown(int button)
        {
            Input.SetMouseButton(button, true, true, false);
        }

        /// <summary>The mouse button is held during the next frame.</summary>
        public static void SetMouseButton(int button)
        {
            Input.SetMouseButton(button, false, true, false);
        }

        /// <summary>The mouse button is released during the next frame.</summary>
        public static void SetMouseButtonUp(int button)
        {
            Input.SetMouseButton(button, false, false, true);
        }
        #endregion

        #region Observations
        /// <summary>Every line logged through Debug since the last Reset or ClearLog (the latest 10000).</summary>
        public static IReadOnlyList<LogEntry> log
        {
            get { return m_log; }
        }

        public static void ClearLog()
        {
            m_log.Clear();
        }

        /// <summary>The last URL passed to Application.OpenURL.</summary>
        public static string openedUrl
        {
            get { return m_openedUrl; }
        }

        /// <summary>Whether Handheld's activity indicator is shown.</summary>
        public static bool activityIndicatorVisible
        {
            get { return m_activityIndicatorVisible; }
        }

        /// <summary>Whether Application.Quit or Quit was called.</summary>
        public static bool quitRequested
        {
            get { return m_quitRequested; }
        }

        public static bool isPaused
        {
            get { return m_paused; }
        }

        /// <summary>The live GameObjects of the scene (children included, prefab assets not).</summary>
        public static GameObject[] sceneObjects
        {
            get { return m_sceneObjects.FindAll(go => !go.isDestroyed).ToArray(); }
        }

        internal static void SetOpenedUrl(string url)
        {
            m_openedUrl = url;
        }

        internal static void SetActivityIndicator(bool visible)
        {
            m_activityIndicatorVisible = visible;
        }

        internal static void RequestQuit()
        {
            m_quitRequested = true;
        }

        internal static void AddLog(LogType type, string message, string stackTrace)
        {
            if (m_log.Count >= MaxLogEntries)
                m_log.RemoveRange(0, m_log.Count - MaxLogEntries + 1);
            LogEntry e = new LogEntry();
            e.type = type;
            e.message = message;
            m_log.Add(e);
            if (logToConsole)
            {
                string prefix = type == LogType.Log ? string.Empty : "[" + type.ToString().ToLowerInvariant() + "] ";
                Console.WriteLine(prefix + message);
                if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace))
                    Console.WriteLine(stackTrace);
            }
            Application.RaiseLog(message, stackTrace, type);
        }
        #endregion

        #region Scene objects
        internal static void RegisterSceneObject(GameObject go)
        {
            m_sceneObjects.Add(go);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in m_sceneObjects.ToArray())
            {
                if (go.isDestroyed)
                    continue;
                foreach (Component c in go.components)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (!(b is null))
                        list.Add(b);
                }
            }
            return list;
        }

        static bool IsRunnable(MonoBehaviour b)
        {
            return Object.IsAlive(b) && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static IEnumerable<Object> FindSceneObjects(Type type, bool firstOnly)
        {
            bool wantObjects = typeof(GameObject).IsAssignableFrom(type);
            foreach (GameObject go in m_sceneObjects.ToArray())
            {
                if (go.isDestroyed || !go.activeInHierarchy)
                    continue;
                if (wantObjects)
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (Object.IsAlive(c) && type.IsInstanceOfType(c))
                    {
                        yield return c;
                        if (firstOnly)
                            yield break;
                    }
                }
            }
        }

        internal static void AwakeComponent(Component c)
        {
            if (c.awoken)
                return;
            c.awoken = true;
            if (c is MonoBehaviour)
                Messages.Invoke(c, "Awake");
        }

        /// <summary>Runs Awake on components of the active part of the tree that were not awoken yet.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (!Object.IsAlive(go) || !go.inScene || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
                if (Object.IsAlive(c))
                    AwakeComponent(c);
            foreach (Transform child in go.transform)
                AwakeTree(child.gameObject);
        }

        internal static void StopCoroutinesInTree(GameObject go)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour)
                    StopCoroutines((MonoBehaviour)c);
            foreach (Transform child in go.transform)
                StopCoroutinesInTree(child.gameObject);
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            m_coroutines.Add(c);
            StepCoroutine(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in m_coroutines)
                if (ReferenceEquals(c.owner, owner))
                    c.Stop();
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in m_coroutines.ToArray())
            {
                if (c.done)
                    continue;
                if (!Object.IsAlive(c.owner) || !c.owner.gameObject.activeInHierarchy)
                {
                    c.Stop();
                    continue;
                }
                StepCoroutine(c);
            }
            m_coroutines.RemoveAll(c => c.done);
        }

        static void StepCoroutine(Coroutine c)
        {
            try
            {
                c.Step();
            }
            catch (Exception e)
            {
                c.Stop();
                Debug.LogException(e);
                if (rethrowExceptions)
                    throw;
            }
        }
        #endregion

        #region Destruction
        internal static void ScheduleDestroy(Object target, float delay)
        {
            PendingDestroy p = new PendingDestroy();
            p.target = target;
            p.due = Time.time + (delay > 0f ? delay : 0f);
            m_pendingDestroys.Add(p);
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Object> ready = new List<Object>();
                m_pendingDestroys.RemoveAll(p =>
                {
                    if (!Object.IsAlive(p.target))
                        return true;
                    if (p.due > Time.time)
                        return false;
                    ready.Add(p.target);
                    return true;
                });
                if (ready.Count == 0)
                    return;
                foreach (Object o in ready)
                    DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj) || obj.destroying)
                return;
            GameObject go = obj as GameObject;
            if (!(go is null))
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (!(c is null))
            {
                c.destroying = true;
                if (c is MonoBehaviour && c.awoken && c.gameObject.inScene)
                    Messages.Invoke(c, "OnDestroy");
                if (c is MonoBehaviour)
                    StopCoroutines((MonoBehaviour)c);
                c.gameObject.RemoveComponent(c);
                c.MarkDestroyed();
                return;
            }
            AssetReader.Forget(obj);
            obj.MarkDestroyed();
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
                go.destroying = true;
            foreach (GameObject go in tree)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && Object.IsAlive(c) && c.awoken && go.inScene)
                        Messages.Invoke(c, "OnDestroy");
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour)
                        StopCoroutines((MonoBehaviour)c);
                    c.MarkDestroyed();
                }
                go.MarkDestroyed();
            }
            root.transform.DetachFromParent();
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            for (int i = 0; i < go.transform.childCount; i++)
                CollectTree(go.transform.GetChild(i).gameObject, tree);
        }
        #endregion

        #region Scenes
        internal static AsyncOperation RequestSceneLoad(string scene, LoadSceneMode mode)
        {
            PendingLoad p = new PendingLoad();
            p.scene = scene;
            p.mode = mode;
            p.operation = new AsyncOperation();
            m_pendingLoads.Add(p);
            return p.operation;
        }

        static void ProcessSceneLoads()
        {
            if (m_pendingLoads.Count == 0)
                return;
            PendingLoad[] loads = m_pendingLoads.ToArray();
            m_pendingLoads.Clear();
            foreach (PendingLoad p in loads)
            {
                if (p.mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in m_sceneObjects.ToArray())
                        if (!go.isDestroyed && go.transform.parent is null && !go.dontDestroyOnLoad)
                            DestroyNow(go);
                }
                Scene scene = SceneManager.Open(p.scene, p.mode);
                p.operation.Complete();
                SceneManager.RaiseLoaded(scene, p.mode);
            }
        }
        #endregion
    }
}
