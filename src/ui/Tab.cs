/*
 * A touchable tab header placed in parent that draws its image style and caption. It stores a
 * selected flag but never sets that flag itself.
 */
using UnityEngine;

namespace ui
{
	/// <summary>
	/// A tab header; tapping fires its event, the screen selects it.
	/// </summary>
	public class Tab : Control
	{
		[System.Serializable]
		public class InspectorParams
		{
			public InspectorPos		_Position = new InspectorPos();
			public DRStyle_Image	_Image;
			public DRStyle_Image	_SelectedImage;
			public string			_Text;
		}

		public Tab(InspectorParams p, Event e, Rect parent)
		{
			m_params = p;
			m_event = e;
			rect = Place(p._Position, p._Image, parent);
			order = p._Position._Order;
		}

		public void SetSelected(bool selected)
		{
			m_selected = selected;
		}

		public override bool touchable
		{
			get { return true; }
		}

		public override void Draw(Renderer2D renderer)
		{
			// The selected style is used only when the tab is selected and a selected image is
			// assigned; otherwise the normal image shows.
			DrawStyle(renderer, m_selected && m_params._SelectedImage ? m_params._SelectedImage : m_params._Image, rect);
			DrawText(renderer, m_params._Text, rect);
		}

		protected override void OnTap()
		{
			Fire(m_event);
		}

		private InspectorParams	m_params;
		private Event			m_event;
		private bool			m_selected;
	}
}
