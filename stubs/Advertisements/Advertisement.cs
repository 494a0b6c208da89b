// Stand-in for the ad service (UnityEngine.Advertisements): every zone is ready after Initialize and a shown ad ends at once.
namespace UnityEngine.Advertisements
{
	/// <summary>
	/// The ad service's entry points. After Initialize every zone is ready; Show ends at once and calls
	/// the result callback with Finished, or with the result a test set in nextShowResult. Nothing is shown.
	/// </summary>
	public static class Advertisement
	{
		#region test settings and records
		/// <summary>How the next Show of a ready zone ends; set back to Finished by that Show.</summary>
		public static ShowResult nextShowResult = ShowResult.Finished;

		/// <summary>How many times Show was called.</summary>
		public static int showCount { get { return m_showCount; } }

		/// <summary>The zone id of the last Show, or null before any.</summary>
		public static string lastShownZoneId { get { return m_lastShownZoneId; } }
		#endregion

		#region state
		/// <summary>Ads are supported on this platform.</summary>
		public static bool isSupported { get { return true; } }

		/// <summary>The service's own logging switch (the stand-in logs nothing).</summary>
		public static bool debugMode { get; set; }

		/// <summary>Always false: a shown ad ends before Show returns.</summary>
		public static bool isShowing { get { return false; } }

		/// <summary>True once Initialize has been called.</summary>
		public static bool isInitialized { get { return m_initialized; } }

		/// <summary>The game id given to Initialize.</summary>
		public static string gameId { get { return m_gameId; } }
		#endregion

		#region calls
		/// <summary>Starts the service; every zone is ready from now on.</summary>
		public static void Initialize(string gameId, bool testMode)
		{
			m_gameId = gameId;
			m_initialized = true;
		}

		/// <summary>True when initialized and the zone id is not empty.</summary>
		public static bool IsReady(string zoneId)
		{
			return m_initialized && !string.IsNullOrEmpty(zoneId);
		}

		/// <summary>
		/// Ends the zone's ad at once and calls options.resultCallback: with nextShowResult (Finished unless a
		/// test changed it) when the zone is ready, otherwise with Failed.
		/// </summary>
		public static void Show(string zoneId, ShowOptions options)
		{
			m_showCount++;
			m_lastShownZoneId = zoneId;

			ShowResult result = IsReady(zoneId) ? nextShowResult : ShowResult.Failed;
			nextShowResult = ShowResult.Finished;

			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}
		#endregion

		#region fields
		private static bool m_initialized = false;
		private static string m_gameId = null;
		private static int m_showCount = 0;
		private static string m_lastShownZoneId = null;
		#endregion
	}
}
