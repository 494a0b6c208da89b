// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>The display; its size is set by the host (EngineLoop.SetScreenSize), 1024x768 by default.</summary>
	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
		public static float dpi => 160f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		internal static void Reset()
		{
			width = 1024;
			height = 768;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
