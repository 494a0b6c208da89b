using UnityEngine;

namespace dr.ui
{
	/// <summary>
	/// An image of the GUI art: the _UV rect of a texture, _Width x _Height in design units.
	/// </summary>
	public class Style_Image : dr.render.ResourceTexture
	{
		public Rect		_UV = new Rect(0, 0, 1, 1);
	}
}
