// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine.SceneManagement
{
	/// <summary>How a scene is loaded; the stand-in loads every scene as Single.</summary>
	public enum LoadSceneMode { Single, Additive }

	/// <summary>A scene, known by its name only; scenes hold nothing of their own in the stand-in.</summary>
	public struct Scene
	{
		internal Scene(string name) => this.name = name;

		public string name { get; }
		public bool IsValid() => name != null;
	}

	/// <summary>Scene loading. A load happens after the current frame: objects not kept by DontDestroyOnLoad are destroyed,
	/// the active scene takes the new name and sceneLoaded is raised. The first active scene is "boot".</summary>
	public static class SceneManager
	{
		static Scene m_active = new Scene("boot");

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() => m_active;
		public static AsyncOperation LoadSceneAsync(string sceneName) => EngineLoop.RequestSceneLoad(sceneName);

		internal static void Open(string sceneName)
		{
			m_active = new Scene(sceneName);
			foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
				try
				{
					handler(m_active, LoadSceneMode.Single);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
		}

		internal static void Reset()
		{
			m_active = new Scene("boot");
			sceneLoaded = null;
		}
	}
}
