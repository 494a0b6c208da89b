/*
 * A touchable control placed in parent that draws its image style and its caption in the same rect
 * and fires its event on tap.
 */
using UnityEngine;

namespace ui
{
	/// <summary>
	/// An image with a caption that fires its event when tapped.
	/// </summary>
	public class TextButton : Control
	{
		[System.Serializable]
		public class InspectorParams2
		{
			public InspectorPos		_Position = new InspectorPos();
			public DRStyle_Image	_Image;
			public string			_Text;
		}

		public TextButton(InspectorParams2 p, Event e, Rect parent)
		{
			m_params = p;
			m_event = e;
			rect = Place(p._Position, p._Image, parent);
			order = p._Position._Order;
		}

		public override bool touchable
		{
			get { return true; }
		}

		public override void Draw(Renderer2D renderer)
		{
			DrawStyle(renderer, m_params._Image, rect);
			DrawText(renderer, m_params._Text, rect);
		}

		protected override void OnTap()
		{
			// The same Event object is fired on every tap.
			Fire(m_event);
		}

		private InspectorParams2	m_params;
		private Event				m_event;
	}
}
