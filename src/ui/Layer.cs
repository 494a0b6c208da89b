using UnityEngine;
using System.Collections.Generic;

namespace ui
{
	/// <summary>
	/// A named set of controls drawn by its own Renderer2D in one render layer. Control rects are in
	/// layer coordinates; a layer point p is on the screen at p * scale + offset. Created through
	/// LayerManager.CreateLayer.
	/// </summary>
	public class Layer
	{
		public Layer(LayerManager manager, string name, Renderer2D.RenderLayer renderLayer)
		{
			m_manager = manager;
			m_renderer = new Renderer2D(name, renderLayer);
			this.name = name;
		}

		#region Properties
		public string	name;
		public bool		visible = true;
		/// <summary>
		/// A disabled layer is drawn but gets no touches.
		/// </summary>
		public bool		enabled = true;

		public Renderer2D.RenderLayer renderLayer
		{
			get { return m_renderer.renderLayer; }
		}

		public float scale
		{
			get { return m_renderer.scale; }
		}

		public Vector2 offset
		{
			get { return m_renderer.offset; }
			set { m_renderer.offset = value; }
		}

		/// <summary>
		/// The touches the layer got this frame, in screen coordinates (read by LayerScroller).
		/// </summary>
		public List<Touch> touches
		{
			get { return m_touches; }
		}
		#endregion

		#region Events
		public void AddEvent(Event e)
		{
			m_manager.QueueEvent(e);
		}

		public void FireEvent(Event e)
		{
			m_manager.QueueEvent(e);
		}
		#endregion

		/// <summary>
		/// Called by LayerManager when the layer goes; its picture is no longer drawn.
		/// </summary>
		public void Destroy()
		{
			m_renderer.Destroy();
		}

		public void SetScale(float scale)
		{
			m_renderer.scale = scale;
		}

		public Vector2 ToLayer(float x, float y)
		{
			return new Vector2((x - offset.x) / scale, (y - offset.y) / scale);
		}

		#region Controls
		private T Add<T>(T control) where T : Control
		{
			control.layer = this;
			m_controls.Add(control);
			return control;
		}

		public Image CreateImage(Image.InspectorParams2 p)
		{
			return CreateImage(p, UI.screenRect);
		}

		/// <summary>
		/// The image is placed with its _Position inside parent.
		/// </summary>
		public Image CreateImage(Image.InspectorParams2 p, Rect parent)
		{
			if(p == null)
				return null;
			return Add(new Image(p, parent));
		}

		public Image CreateImage(Image.InspectorParams p)
		{
			if(p == null)
				return null;
			return Add(new Image(p));
		}

		/// <summary>
		/// uv is the source rect in texture pixels.
		/// </summary>
		public Image CreateImage(Texture texture, InspectorRect rect, Rect uv, Rect parent)
		{
			if(!texture || rect == null)
				return null;
			return Add(new Image(texture, Image.PixelsToUV(uv, texture.width, texture.height),
				UI.CalcRect(rect.rect, rect._HAlign, rect._VAlign, rect._Scale, parent), 0));
		}

		public StaticText CreateText(StaticText.InspectorParams p)
		{
			return CreateText(p, UI.screenRect);
		}

		public StaticText CreateText(StaticText.InspectorParams p, Rect parent)
		{
			if(p == null)
				return null;
			return Add(new StaticText(p, parent));
		}

		public TextButton CreateButton(TextButton.InspectorParams2 p, Event e)
		{
			return CreateButton(p, e, UI.screenRect);
		}

		public TextButton CreateButton(TextButton.InspectorParams2 p, Event e, Rect parent)
		{
			if(p == null)
				return null;
			return Add(new TextButton(p, e, parent));
		}

		public CheckBox CreateCheckBox(CheckBox.InspectorParams p, Event e)
		{
			if(p == null)
				return null;
			return Add(new CheckBox(p, e, UI.screenRect));
		}

		public Slider CreateSlider(Slider.InspectorParams p, Event e)
		{
			if(p == null)
				return null;
			return Add(new Slider(p, e, UI.screenRect));
		}

		public Tab CreateTab(Tab.InspectorParams p, Event e)
		{
			if(p == null)
				return null;
			return Add(new Tab(p, e, UI.screenRect));
		}

		public MapLevel CreateMapLevel(MapLevel.InspectorParams p, Event e)
		{
			if(p == null)
				return null;
			return Add(new MapLevel(p, e, UI.screenRect));
		}

		public Image_Animated CreateAnimatedImage(Image_Animated.InspectorParams p, Rect parent)
		{
			if(p == null)
				return null;
			return Add(new Image_Animated(p, parent));
		}

		/// <summary>
		/// The owner calls the control's ManualUpdate to count down.
		/// </summary>
		public TimeControl CreateTimeControl(TimeControl.InspectorParams p, Rect parent)
		{
			if(p == null)
				return null;
			return Add(new TimeControl(p, parent));
		}
		#endregion

		#region Touches and drawing
		/// <summary>
		/// True when a visible control lies under the screen point.
		/// </summary>
		public bool HitTest(int x, int y)
		{
			Vector2 p = ToLayer(x, y);
			foreach(Control c in m_controls)
			{
				if(c.visible && c.rect.Contains(p))
					return true;
			}
			return false;
		}

		/// <summary>
		/// The touch is in screen coordinates. A Begin goes to the topmost visible enabled touchable
		/// control under it, which then gets the rest of that touch.
		/// </summary>
		public void OnTouch(Touch t)
		{
			m_touches.Add(t);

			Vector2 p = ToLayer(t.x, t.y);
			Touch lt = t;
			lt.x = Mathf.RoundToInt(p.x);
			lt.y = Mathf.RoundToInt(p.y);

			if(t.phase == Touch.Phase.Begin)
			{
				Control top = null;
				foreach(Control c in m_controls)
				{
					if(c.touchable && c.visible && c.enabled && c.rect.Contains(p) && (top == null || c.order >= top.order))
						top = c;
				}
				m_captured.Remove(t.id);
				if(top != null)
					m_captured[t.id] = top;
			}

			Control control;
			if(!m_captured.TryGetValue(t.id, out control))
				return;
			if(t.phase == Touch.Phase.End || t.phase == Touch.Phase.Abort)
				m_captured.Remove(t.id);
			if(m_controls.Contains(control))
				control.OnTouch(lt);
		}

		/// <summary>
		/// Draws the visible controls (none when the layer is hidden) and forgets this frame's touches.
		/// </summary>
		public void ManualUpdate()
		{
			if(visible)
			{
				foreach(Control c in m_controls)
				{
					if(c.visible)
						c.Draw(m_renderer);
				}
			}
			m_renderer.ManualUpdate();
			m_touches.Clear();
		}
		#endregion

		private LayerManager				m_manager;
		private Renderer2D					m_renderer;
		private List<Control>				m_controls = new List<Control>();
		private List<Touch>					m_touches = new List<Touch>();
		private Dictionary<int, Control>	m_captured = new Dictionary<int, Control>();
	}
}
