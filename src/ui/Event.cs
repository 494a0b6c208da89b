using UnityEngine;

namespace ui
{
	/// <summary>
	/// A named message with an optional parameter, queued by layers and dispatched by DR_Menu.
	/// </summary>
	public class Event
	{
		public Event(string name) : this(name, null)
		{
		}

		public Event(string name, object param)
		{
			this.name = name;
			this.param = param;
		}

		public string name;
		public object param;
	}
}
