// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>Styles of the Android activity indicator (values as in Unity).</summary>
	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large, InversedLarge, Small, InversedSmall }

	/// <summary>Device services of handhelds; the activity indicator shows nothing.</summary>
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(iOS.ActivityIndicatorStyle style)
		{
		}

		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
		}

		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}
	}
}

namespace UnityEngine.iOS
{
	/// <summary>Styles of the iOS activity indicator (values as in Unity).</summary>
	public enum ActivityIndicatorStyle { DontShow = -1, WhiteLarge, White, Gray }
}
