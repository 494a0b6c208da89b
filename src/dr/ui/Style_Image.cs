using UnityEngine;

namespace dr.ui
{
	/// <summary>
	/// An image of the GUI art: a texture, the uv rect inside it and the size in design units.
	/// Without a texture a blank placeholder named after the style is drawn.
	/// </summary>
	public class Style_Image : MonoBehaviour
	{
		public Texture	_Texture;
		public Rect		_UV = new Rect(0, 0, 1, 1);
		public int		_Width;
		public int		_Height;

		private Texture	m_placeholder;

		public Texture texture
		{
			get
			{
				if(_Texture)
					return _Texture;
				if(!m_placeholder)
				{
					m_placeholder = new Texture2D(_Width, _Height);
					m_placeholder.name = name;
				}
				return m_placeholder;
			}
		}
	}
}
