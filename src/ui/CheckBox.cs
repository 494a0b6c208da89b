/*
 * A two-state control placed in parent that draws one of two image styles depending on isChecked.
 */
using UnityEngine;

namespace ui
{
	/// <summary>
	/// Tapping toggles isChecked and fires an event with the event's name and the new bool.
	/// </summary>
	public class CheckBox : Control
	{
		[System.Serializable]
		public class InspectorParams
		{
			public InspectorPos		_Position = new InspectorPos();
			public DRStyle_Image	_Image;
			public DRStyle_Image	_CheckedImage;
		}

		public CheckBox(InspectorParams p, Event e, Rect parent)
		{
			m_params = p;
			m_event = e;
			rect = Place(p._Position, p._Image, parent);
			order = p._Position._Order;
		}

		/// <summary>
		/// Starts false; setting it from outside changes the drawing but fires nothing.
		/// </summary>
		public bool isChecked;

		public override bool touchable
		{
			get { return true; }
		}

		public override void Draw(Renderer2D renderer)
		{
			DrawStyle(renderer, isChecked ? m_params._CheckedImage : m_params._Image, rect);
		}

		protected override void OnTap()
		{
			isChecked = !isChecked;
			// With no event, a tap only toggles. Otherwise the event's name is kept and its param
			// is replaced by the new state, e.g. going from unchecked to checked fires the name
			// with true.
			if(m_event != null)
				Fire(new Event(m_event.name, isChecked));
		}

		private InspectorParams	m_params;
		private Event			m_event;
	}
}
