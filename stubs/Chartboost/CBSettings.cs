// Stand-in for the ad service SDK (ChartboostSDK): SDK-wide settings.
namespace ChartboostSDK
{
	/// <summary>SDK settings; only the logging switch is kept.</summary>
	public class CBSettings
	{
		#region settings
		/// <summary>The last value given to enableLogging.</summary>
		public static bool isLoggingEnabled { get { return m_loggingEnabled; } }

		/// <summary>Turns the SDK's own logging on or off (the stand-in logs nothing).</summary>
		public static void enableLogging(bool enabled)
		{
			m_loggingEnabled = enabled;
		}
		#endregion

		#region fields
		private static bool m_loggingEnabled = false;
		#endregion
	}
}
