using UnityEngine;

namespace ui
{
	/// <summary>
	/// A texture drawn in a rect.
	/// </summary>
	public class Image : Control
	{
		/// <summary>
		/// A big texture placed with an InspectorRect; uv is the source rect in texture pixels.
		/// </summary>
		[System.Serializable]
		public class InspectorParams
		{
			public dr.render.ResourceTexture	texture;
			public InspectorRect				rect = new InspectorRect();
			public Rect							uv;
			public int							_Order;
		}

		/// <summary>
		/// A style image placed at an inspector position, sized by the style.
		/// </summary>
		[System.Serializable]
		public class InspectorParams2
		{
			public DRStyle_Image	_Image;
			public InspectorPos		_Position = new InspectorPos();

			public static InspectorParams2 Create(DRStyle_Image image, InspectorPos pos)
			{
				InspectorParams2 p = new InspectorParams2();
				p._Image = image;
				p._Position = pos;
				return p;
			}
		}

		/// <summary>
		/// uv is the source rect inside the texture in 0..1 units.
		/// </summary>
		public Image(Texture texture, Rect uv, Rect rect, int order)
		{
			this.texture = texture;
			this.uv = uv;
			this.rect = rect;
			this.order = order;
		}

		public Image(InspectorParams p) :
			this(p.texture ? p.texture.texture : null, PixelsToUV(p.uv, p.texture ? p.texture.width : 0, p.texture ? p.texture.height : 0),
				UI.CalcRect(p.rect.rect, p.rect._HAlign, p.rect._VAlign, p.rect._Scale), p._Order)
		{
		}

		public Image(InspectorParams2 p, Rect parent) :
			this(p._Image ? p._Image.texture : null, p._Image ? p._Image._UV : new Rect(0, 0, 1, 1), Place(p._Position, p._Image, parent), p._Position._Order)
		{
		}

		public Texture	texture;
		public Rect		uv;

		/// <summary>
		/// A source rect in texture pixels as 0..1 units; the whole texture when the size is unknown.
		/// </summary>
		public static Rect PixelsToUV(Rect pixels, float width, float height)
		{
			if(width <= 0 || height <= 0)
				return new Rect(0, 0, 1, 1);
			return new Rect(pixels.x / width, pixels.y / height, pixels.width / width, pixels.height / height);
		}

		public override void Draw(Renderer2D renderer)
		{
			if(texture)
				renderer.DrawTexture(rect, texture, uv, order);
		}
	}
}
