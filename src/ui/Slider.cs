using UnityEngine;

namespace ui
{
	/// <summary>
	/// A horizontal track; touching or dragging sets value (0 at the left end, 1 at the right) and
	/// fires an event with the event's name and the new float.
	/// </summary>
	public class Slider : Control
	{
		/// <summary>
		/// The track image gives the slider's size; the thumb is centred on the value.
		/// </summary>
		[System.Serializable]
		public class InspectorParams
		{
			public InspectorPos		_Position = new InspectorPos();
			public DRStyle_Image	_Background;
			public DRStyle_Image	_Thumb;
		}

		public Slider(InspectorParams p, Event e, Rect parent)
		{
			m_params = p;
			m_event = e;
			rect = Place(p._Position, p._Background, parent);
			order = p._Position._Order;
			if(p._Thumb)
				m_thumbRect = UI.CalcRect(new Rect(0, 0, p._Thumb._Width, p._Thumb._Height), HAlign.Left, VAlign.Top, p._Position._Scale);
		}

		public float value;

		public override bool touchable
		{
			get { return true; }
		}

		public override void Draw(Renderer2D renderer)
		{
			DrawStyle(renderer, m_params._Background, rect);
			Rect thumb = m_thumbRect;
			thumb.center = new Vector2(rect.x + rect.width * value, rect.center.y);
			DrawStyle(renderer, m_params._Thumb, thumb);
		}

		public override void OnTouch(Touch t)
		{
			if(t.phase == Touch.Phase.Abort || rect.width <= 0)
				return;

			float v = Mathf.Clamp01((t.x - rect.x) / rect.width);
			if(v == value)
				return;

			value = v;
			if(m_event != null)
				Fire(new Event(m_event.name, value));
		}

		private InspectorParams	m_params;
		private Event			m_event;
		private Rect			m_thumbRect;
	}
}
