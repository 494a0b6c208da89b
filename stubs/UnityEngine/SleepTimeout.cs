// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>Values for Screen.sleepTimeout.</summary>
	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}
}
