using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace ui
{
	/// <summary>
	/// Collects the textures and texts drawn during a frame and draws them on ManualUpdate, lowest
	/// order first (equal orders in the order they were added), moved by scale and offset.
	/// </summary>
	public class Renderer2D
	{
		/// <summary>
		/// Render layers are drawn from Layer0 (bottom) up.
		/// </summary>
		public enum RenderLayer
		{
			Layer0,
			Layer1,
			Layer2,
			Layer3,
			Layer4,
		}

		private struct Item
		{
			public Rect		rect;
			public Texture	texture;
			public Rect		uv;
			public string	text;
			public int		order;
		}

		public Renderer2D(string name, RenderLayer renderLayer)
		{
			this.name = name;
			this.renderLayer = renderLayer;
		}

		public string		name;
		public RenderLayer	renderLayer;
		/// <summary>
		/// A drawn rect r lands on the screen at r * scale + offset.
		/// </summary>
		public float		scale = 1.0f;
		public Vector2		offset;

		public void DrawTexture(Rect rect, Texture texture, int order)
		{
			DrawTexture(rect, texture, new Rect(0, 0, 1, 1), order);
		}

		/// <summary>
		/// uv is the source rect inside the texture in 0..1 units.
		/// </summary>
		public void DrawTexture(Rect rect, Texture texture, Rect uv, int order)
		{
			Item item = new Item();
			item.rect = rect;
			item.texture = texture;
			item.uv = uv;
			item.order = order;
			m_items.Add(item);
		}

		public void DrawText(Rect rect, string text, int order)
		{
			Item item = new Item();
			item.rect = rect;
			item.text = text;
			item.order = order;
			m_items.Add(item);
		}

		/// <summary>
		/// Draws what was collected since the last call and forgets it.
		/// </summary>
		public void ManualUpdate()
		{
			foreach(Item item in m_items.OrderBy(i => i.order))
			{
				Rect r = new Rect(item.rect.x * scale + offset.x, item.rect.y * scale + offset.y,
					item.rect.width * scale, item.rect.height * scale);
				if(item.texture)
					Graphics.DrawTexture(r, item.texture, item.uv, 0, 0, 0, 0);
				else if(item.text != null)
					GUI.Label(r, item.text);
			}
			m_items.Clear();
		}

		private List<Item>	m_items = new List<Item>();
	}
}
