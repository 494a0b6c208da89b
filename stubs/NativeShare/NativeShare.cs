// Stand-in for the device's native share sheet (NativeShare plugin): records what was shared.
/// <summary>Records each share; the last one's parts and a count are public.</summary>
public static class NativeShare
{
	#region records
	/// <summary>How many times Share was called.</summary>
	public static int shareCount { get { return m_shareCount; } }

	/// <summary>The body of the last share, or null before any.</summary>
	public static string lastBody { get { return m_lastBody; } }

	/// <summary>The file path of the last share (null when none was given).</summary>
	public static string lastFilePath { get { return m_lastFilePath; } }

	/// <summary>The url of the last share (null when none was given).</summary>
	public static string lastUrl { get { return m_lastUrl; } }

	/// <summary>The subject of the last share.</summary>
	public static string lastSubject { get { return m_lastSubject; } }
	#endregion

	#region calls
	/// <summary>Opens the share sheet; here it records what would be shared.</summary>
	public static void Share(string body, string filePath, string url, string subject)
	{
		m_shareCount++;
		m_lastBody = body;
		m_lastFilePath = filePath;
		m_lastUrl = url;
		m_lastSubject = subject;
	}
	#endregion

	#region fields
	private static int m_shareCount = 0;
	private static string m_lastBody = null;
	private static string m_lastFilePath = null;
	private static string m_lastUrl = null;
	private static string m_lastSubject = null;
	#endregion
}
