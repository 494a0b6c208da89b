using UnityEngine;

namespace ui
{
	/// <summary>
	/// Base of the controls a Layer owns. rect is in the layer's coordinates (UI pixels before the
	/// layer's scale and scroll). Touchable controls get the touches that begin on them; a touch
	/// that begins and ends inside the rect is a tap.
	/// </summary>
	public abstract class Control
	{
		public Rect		rect;
		public bool		visible = true;
		public bool		enabled = true;
		public int		order;
		/// <summary>
		/// Set by Layer.Add; events are fired through it.
		/// </summary>
		public Layer	layer;

		public virtual bool touchable
		{
			get { return false; }
		}

		public abstract void Draw(Renderer2D renderer);

		/// <summary>
		/// The touch is in the layer's coordinates.
		/// </summary>
		public virtual void OnTouch(Touch t)
		{
			if(t.phase == Touch.Phase.End && rect.Contains(new Vector2(t.x, t.y)))
				OnTap();
		}

		protected virtual void OnTap()
		{
		}

		protected void Fire(Event e)
		{
			if(e != null)
				layer.FireEvent(e);
		}

		protected void DrawStyle(Renderer2D renderer, dr.ui.Style_Image style, Rect r)
		{
			if(style)
				renderer.DrawTexture(r, style.texture, style._UV, order);
		}

		protected void DrawText(Renderer2D renderer, string text, Rect r)
		{
			if(!string.IsNullOrEmpty(text))
				renderer.DrawText(r, text, order);
		}

		/// <summary>
		/// The rect of a control sized by its style, at pos inside parent.
		/// </summary>
		protected static Rect Place(InspectorPos pos, dr.ui.Style_Image style, Rect parent)
		{
			return UI.CalcRect(pos, style ? style._Width : 0, style ? style._Height : 0, parent);
		}
	}
}
