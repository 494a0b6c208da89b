// Stand-in for the analytics service (UnityEngine.Analytics): records the custom events sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	/// <summary>Records every custom event in events, oldest first.</summary>
	public static class Analytics
	{
		#region records
		/// <summary>One sent custom event; data is a copy, or null when none was given.</summary>
		public sealed class RecordedEvent
		{
			public readonly string name;
			public readonly Dictionary<string, object> data;

			internal RecordedEvent(string name, Dictionary<string, object> data)
			{
				this.name = name;
				this.data = data;
			}
		}

		/// <summary>Every custom event sent, oldest first.</summary>
		public static readonly List<RecordedEvent> events = new List<RecordedEvent>();
		#endregion

		#region calls
		/// <summary>Records an event without data.</summary>
		public static AnalyticsResult CustomEvent(string customEventName)
		{
			events.Add(new RecordedEvent(customEventName, null));
			return AnalyticsResult.Ok;
		}

		/// <summary>Records an event with a copy of its data.</summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			events.Add(new RecordedEvent(customEventName, eventData == null ? null : new Dictionary<string, object>(eventData)));
			return AnalyticsResult.Ok;
		}
		#endregion
	}
}
