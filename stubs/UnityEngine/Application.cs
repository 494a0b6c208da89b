// Part of the plain stand-in for the Unity engine.
using System.IO;

namespace UnityEngine
{
	/// <summary>Priority of background loading (values as in Unity).</summary>
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	/// <summary>The running application: folders and URL opening.</summary>
	public static class Application
	{
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		/// <summary>A writable folder kept between runs: the temp folder's Program/data.</summary>
		public static string persistentDataPath => Folder("data");

		/// <summary>A writable cache folder: the temp folder's Program/cache.</summary>
		public static string temporaryCachePath => Folder("cache");

		/// <summary>There is no browser: the address is only kept, for the host and tests to read.</summary>
		public static void OpenURL(string url)
		{
			openedUrl = url;
		}

		/// <summary>The last address OpenURL was given.</summary>
		public static string openedUrl { get; internal set; }

		static string Folder(string name) => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Program", name)).FullName;
	}
}
