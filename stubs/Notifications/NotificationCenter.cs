// Stand-in for the device's local notification service (NotificationCenter): keeps only its own state.
/// <summary>Local notifications; nothing is scheduled on a device.</summary>
public static class NotificationCenter
{
	#region state
	/// <summary>True once Init has been called.</summary>
	public static bool initialized { get { return m_initialized; } }

	/// <summary>True between OnPause(true) and OnPause(false).</summary>
	public static bool paused { get { return m_paused; } }
	#endregion

	#region calls
	/// <summary>Starts the service.</summary>
	public static void Init()
	{
		m_initialized = true;
	}

	/// <summary>Per-frame work; there is none.</summary>
	public static void ManualUpdate()
	{
	}

	/// <summary>The app was paused (true) or resumed (false).</summary>
	public static void OnPause(bool pause)
	{
		m_paused = pause;
	}
	#endregion

	#region fields
	private static bool m_initialized = false;
	private static bool m_paused = false;
	#endregion
}
