using UnityEngine;

namespace dr.render
{
	/// <summary>
	/// A texture asset (the map; base of the GUI styles) with its size. Without a texture a blank
	/// placeholder named after the asset is drawn.
	/// </summary>
	public class ResourceTexture : MonoBehaviour
	{
		public Texture	_Texture;
		public int		_Width;
		public int		_Height;

		private Texture	m_placeholder;

		public int width
		{
			get { return _Width; }
		}

		public int height
		{
			get { return _Height; }
		}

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
