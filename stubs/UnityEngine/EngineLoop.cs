// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// The stand-in's frame driver for the host and the tests; not part of Unity's API. RunFrame(dt) runs one frame: Time
	/// advances (Time.timeScale scales deltaTime), the draw record is cleared, physics steps, Start runs for new components,
	/// then Update, coroutines, LateUpdate, end-of-frame destroys and pending scene loads, and the frame's input (SetKeyDown,
	/// AddTouch) is cleared. Pause/Quit send OnApplicationPause/OnApplicationQuit; Reset destroys everything and clears all
	/// static state. Debug lines are kept in log. PlayerPrefs and WWW read PROGRAM_PREFS_FILE and PROGRAM_WWW_REDIRECT.
	/// </summary>
	public static class EngineLoop
	{
		/// <summary>One line written through Debug.</summary>
		public struct LogEntry
		{
			public LogType type;
			public string message;
		}

		static readonly List<GameObject> m_objects = new List<GameObject>();
		static readonly List<(Object target, float due)> m_destroys = new List<(Object, float)>();
		static readonly List<(string scene, AsyncOperation operation)> m_loads = new List<(string, AsyncOperation)>();
		static readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		static readonly List<LogEntry> m_log = new List<LogEntry>();

		/// <summary>Whether Debug lines are also written to the console.</summary>
		public static bool logToConsole = true;

		#region Driving
		/// <summary>Runs one frame of deltaTime seconds (before Time.timeScale).</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.Advance(Math.Max(deltaTime, 0f));
			DrawRecord.Clear();
			Physics.Step(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Runnable(b))
				{
					b.started = true;
					if (Messages.Invoke(b, "Start") is IEnumerator routine)
						StartCoroutine(b, routine);
				}
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Runnable(b))
					Messages.Invoke(b, "Update");
			foreach (Coroutine c in m_coroutines.ToArray())
				if (c.owner && c.owner.gameObject.activeInHierarchy)
					StepCoroutine(c);
				else
					c.Stop();
			m_coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Runnable(b))
					Messages.Invoke(b, "LateUpdate");
			ProcessDestroys();
			ProcessSceneLoads();
			m_objects.RemoveAll(go => go.destroyed);
			Input.EndFrame();
		}

		public static void RunFrames(int count, float deltaTime)
		{
			for (int i = 0; i < count; i++)
				RunFrame(deltaTime);
		}

		public static void Pause(bool paused) => Send("OnApplicationPause", paused);

		/// <summary>Sends OnApplicationQuit, destroys the scene objects as Unity does on quitting, and saves PlayerPrefs.</summary>
		public static void Quit()
		{
			Send("OnApplicationQuit", null);
			foreach (GameObject go in m_objects.ToArray())
				if (!go.destroyed && go.transform.parent is null)
					DestroyNow(go);
			PlayerPrefs.Save();
		}

		/// <summary>Destroys every object (no messages) and clears all static state, so a test can start fresh.</summary>
		public static void Reset()
		{
			m_objects.ForEach(MarkDestroyed);
			m_coroutines.ForEach(c => c.Stop());
			m_objects.Clear();
			m_destroys.Clear();
			m_loads.Clear();
			m_coroutines.Clear();
			m_log.Clear();
			Resources.Clear();
			PlayerPrefs.Forget();
			Input.EndFrame();
			DrawRecord.Clear();
			Time.Reset();
			Screen.Reset();
			SceneManager.Reset();
			Physics.Reset();
			Application.backgroundLoadingPriority = ThreadPriority.Normal;
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>The key goes down during the next frame.</summary>
		public static void SetKeyDown(KeyCode key) => Input.keysDown.Add(key);

		/// <summary>Adds a touch to the next frame.</summary>
		public static void AddTouch(int fingerId, Vector2 position, TouchPhase phase) => Input.touchList.Add(new Touch { fingerId = fingerId, position = position, phase = phase });

		/// <summary>Every line logged through Debug since the last Reset (the latest 10000).</summary>
		public static IReadOnlyList<LogEntry> log => m_log;
		public static void ClearLog() => m_log.Clear();

		internal static void AddLog(LogType type, object message, string stackTrace = null)
		{
			if (m_log.Count >= 10000)
				m_log.RemoveAt(0);
			m_log.Add(new LogEntry { type = type, message = message?.ToString() ?? "Null" });
			if (!logToConsole)
				return;
			Console.WriteLine((type == LogType.Log ? "" : "[" + type.ToString().ToLowerInvariant() + "] ") + m_log[m_log.Count - 1].message);
			if (stackTrace != null)
				Console.WriteLine(stackTrace);
		}
		#endregion

		#region Scene objects
		internal static void RegisterSceneObject(GameObject go) => m_objects.Add(go);

		/// <summary>The live scene objects active in the hierarchy.</summary>
		internal static List<GameObject> sceneObjects => m_objects.FindAll(go => !go.destroyed && go.activeInHierarchy);

		internal static Object FindSceneObject(Type type)
		{
			foreach (GameObject go in sceneObjects)
			{
				Object o = type == typeof(GameObject) ? go : go.GetComponent(type);
				if (o)
					return o;
			}
			return null;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in m_objects.ToArray())
				if (!go.destroyed)
					foreach (Component c in go.components)
						if (c is MonoBehaviour b)
							list.Add(b);
			return list;
		}

		static bool Runnable(MonoBehaviour b) => b && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

		static void Send(string message, object arg)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b && b.awoken && b.gameObject.activeInHierarchy)
					Messages.Invoke(b, message, arg);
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
			if (!go || !go.inScene || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (c)
					AwakeComponent(c);
			foreach (Transform child in go.transform)
				AwakeTree(child.gameObject);
		}

		internal static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			go.components.ForEach(c => c.destroyed = true);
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
			}
		}
		#endregion

		#region Destruction and scene loads
		internal static void ScheduleDestroy(Object target, float delay) => m_destroys.Add((target, Time.time + Math.Max(delay, 0f)));

		static void ProcessDestroys()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<Object> ready = m_destroys.FindAll(p => p.due <= Time.time).ConvertAll(p => p.target);
				m_destroys.RemoveAll(p => p.due <= Time.time || !p.target);
				if (ready.Count == 0)
					return;
				ready.ForEach(DestroyNow);
			}
		}

		/// <summary>Sends OnDestroy to the awoken scene MonoBehaviours of the object (of the whole tree for a GameObject), then destroys them.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (!obj || obj.destroying)
				return;
			if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is GameObject root)
			{
				GameObject[] tree = Array.ConvertAll(root.GetComponentsInChildren<Transform>(true), t => t.gameObject);
				foreach (GameObject go in tree)
					go.destroying = true;
				foreach (GameObject go in tree)
					Array.ForEach(go.components.ToArray(), SendOnDestroy);
				foreach (GameObject go in tree)
				{
					go.components.ForEach(Kill);
					go.destroyed = true;
				}
				root.transform.Reparent(null, false);
			}
			else if (obj is Component c)
			{
				c.destroying = true;
				SendOnDestroy(c);
				c.gameObject.components.Remove(c);
				Kill(c);
			}
			else
			{
				Resources.Forget(obj);
				obj.destroyed = true;
			}
		}

		static void SendOnDestroy(Component c)
		{
			if (c is MonoBehaviour && c && c.awoken && c.gameObject.inScene)
				Messages.Invoke(c, "OnDestroy");
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour b)
				StopCoroutines(b);
			c.destroyed = true;
		}

		internal static AsyncOperation RequestSceneLoad(string scene)
		{
			AsyncOperation operation = new AsyncOperation();
			m_loads.Add((scene, operation));
			return operation;
		}

		/// <summary>Destroys the root objects not kept by DontDestroyOnLoad, then opens the scene.</summary>
		static void ProcessSceneLoads()
		{
			(string scene, AsyncOperation operation)[] loads = m_loads.ToArray();
			m_loads.Clear();
			foreach ((string scene, AsyncOperation operation) in loads)
			{
				foreach (GameObject go in m_objects.ToArray())
					if (!go.destroyed && go.transform.parent is null && !go.dontDestroyOnLoad)
						DestroyNow(go);
				operation.isDone = true;
				SceneManager.Open(scene);
			}
		}
		#endregion
	}
}
