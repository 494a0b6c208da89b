using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace ui
{
	/// <summary>
	/// Collects the textures and texts drawn since the last ManualUpdate, which turns them into the
	/// renderer's picture: lowest order first (equal orders in the order they were added), moved by
	/// scale and offset. The picture is drawn every frame, render layers from Layer0 up, until the
	/// next ManualUpdate, Destroy, or the scene it was made in goes.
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
			m_object = new GameObject(name);
			s_renderers.Add(this);
		}

		public string		name;
		public RenderLayer	renderLayer;
		/// <summary>
		/// A drawn rect r lands on the screen at r * scale + offset.
		/// </summary>
		public float		scale = 1.0f;
		public Vector2		offset;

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
		/// Makes what was collected since the last call the picture, and forgets it.
		/// </summary>
		public void ManualUpdate()
		{
			m_picture.Clear();
			foreach(Item item in m_items.OrderBy(i => i.order))
			{
				Item placed = item;
				placed.rect = new Rect(item.rect.x * scale + offset.x, item.rect.y * scale + offset.y,
					item.rect.width * scale, item.rect.height * scale);
				m_picture.Add(placed);
			}
			m_items.Clear();
			if(!s_drawer)
				s_drawer = new GameObject("@renderer2D").AddComponent<Drawer>();
		}

		/// <summary>
		/// The picture is no longer drawn.
		/// </summary>
		public void Destroy()
		{
			s_renderers.Remove(this);
			UnityEngine.Object.Destroy(m_object);
		}

		private static void DrawAll()
		{
			s_renderers.RemoveAll(r => !r.m_object);
			foreach(Renderer2D renderer in s_renderers.OrderBy(r => r.renderLayer))
			{
				foreach(Item item in renderer.m_picture)
				{
					if(item.texture)
						Graphics.DrawTexture(item.rect, item.texture, item.uv, 0, 0, 0, 0);
					else if(item.text != null)
						GUI.Label(item.rect, item.text);
				}
			}
		}

		/// <summary>
		/// Draws the pictures at the end of each frame, as the engine draws its meshes.
		/// </summary>
		private class Drawer : MonoBehaviour
		{
			void Awake()
			{
				DontDestroyOnLoad(gameObject);
			}

			void LateUpdate()
			{
				DrawAll();
			}
		}

		private List<Item>	m_items = new List<Item>();
		private List<Item>	m_picture = new List<Item>();
		/// <summary>Stands for the renderer in the scene, as the engine's mesh object would.</summary>
		private GameObject	m_object;

		private static List<Renderer2D>	s_renderers = new List<Renderer2D>();
		private static Drawer			s_drawer;
	}
}
