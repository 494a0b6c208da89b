// Stand-in for the analytics service (UnityEngine.Analytics): outcome of sending an event.
namespace UnityEngine.Analytics
{
	/// <summary>Outcome of sending an event; the stand-in always answers Ok.</summary>
	public enum AnalyticsResult
	{
		Ok,
	}
}
