/*
 * A tree of event properties: flat values by name, plus child collections by name.
 */
using System.Collections.Generic;

namespace dr.stat
{
	/// <summary>
	/// Properties of a statistics event, with named sub-collections.
	/// </summary>
	public class EventPropertyCollection
	{
		Dictionary<string, EventProperty> m_properties = new Dictionary<string, EventProperty>();
		Dictionary<string, EventPropertyCollection> m_subproperties = new Dictionary<string, EventPropertyCollection>();

		/// <summary>
		/// Both getters hand out the live dictionaries, so callers fill and read them directly.
		/// </summary>
		public Dictionary<string, EventProperty> properties { get { return m_properties; } }
		public Dictionary<string, EventPropertyCollection> subproperties { get { return m_subproperties; } }
	}
}
