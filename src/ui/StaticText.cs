using UnityEngine;

namespace ui
{
	/// <summary>
	/// A line of text drawn with GUI.Label.
	/// </summary>
	public class StaticText : Control
	{
		/// <summary>
		/// _Width and _Height are the text box size in design units.
		/// </summary>
		[System.Serializable]
		public class InspectorParams
		{
			public InspectorPos	_Pos = new InspectorPos();
			public string		_Text;
			public int			_Width;
			public int			_Height;
		}

		public StaticText(InspectorParams p, Rect parent)
		{
			rect = UI.CalcRect(p._Pos, p._Width, p._Height, parent);
			order = p._Pos._Order;
			m_text = p._Text;
		}

		public void SetText(string text)
		{
			m_text = text;
		}

		public override void Draw(Renderer2D renderer)
		{
			DrawText(renderer, m_text, rect);
		}

		private string m_text;
	}
}
