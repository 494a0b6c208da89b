using UnityEngine;

namespace ui
{
	/// <summary>
	/// A number drawn straight into a renderer each time Value is set.
	/// </summary>
	public class Number
	{
		/// <summary>
		/// _Width and _Height are the text box size in design units.
		/// </summary>
		[System.Serializable]
		public class InspectorParams
		{
			public InspectorPos	_Pos = new InspectorPos();
			public int			_Width;
			public int			_Height;
		}

		public Number(InspectorParams p, Rect parent, Renderer2D renderer)
		{
			m_rect = UI.CalcRect(p._Pos, p._Width, p._Height, parent);
			m_order = p._Pos._Order;
			m_renderer = renderer;
		}

		public int Value
		{
			get { return m_value; }
			set
			{
				m_value = value;
				m_renderer.DrawText(m_rect, m_value.ToString(), m_order);
			}
		}

		private Rect		m_rect;
		private int			m_order;
		private Renderer2D	m_renderer;
		private int			m_value;
	}
}
