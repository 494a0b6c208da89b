using UnityEngine;

namespace ui
{
	/// <summary>
	/// Drags a layer bigger than its view with the layer's touches. The position (x, y) is the
	/// scaled layer pixel shown at the view's top-left corner, kept inside scrollableRect; after a
	/// drag the layer glides on and stops within the inertia time.
	/// </summary>
	public class LayerScroller
	{
		/// <summary>
		/// layerRect and viewRect are in layer units (unscaled).
		/// </summary>
		public void Init(Rect layerRect, Rect viewRect, float inertia, Layer layer)
		{
			m_layer = layer;
			m_inertia = inertia;
			float s = layer.scale;
			m_view = new Rect(viewRect.x * s, viewRect.y * s, viewRect.width * s, viewRect.height * s);
			m_scrollableRect = new Rect(layerRect.x * s, layerRect.y * s,
				Mathf.Max(0.0f, layerRect.width * s - m_view.width),
				Mathf.Max(0.0f, layerRect.height * s - m_view.height));
			m_touchId = -1;
			SetXY(0, 0);
		}

		public Rect scrollableRect
		{
			get { return m_scrollableRect; }
		}

		public void GetXY(out int x, out int y)
		{
			x = Mathf.RoundToInt(m_position.x);
			y = Mathf.RoundToInt(m_position.y);
		}

		public void SetXY(int x, int y)
		{
			m_velocity = Vector2.zero;
			MoveTo(new Vector2(x, y));
		}

		public void ManualUpdate()
		{
			foreach(Touch t in m_layer.touches)
			{
				Vector2 p = new Vector2(t.x, t.y);
				if(t.phase == Touch.Phase.Begin)
				{
					if(m_touchId < 0)
					{
						m_touchId = t.id;
						m_last = p;
						m_velocity = Vector2.zero;
					}
					continue;
				}
				if(t.id != m_touchId)
					continue;

				Vector2 delta = m_last - p;
				m_last = p;
				MoveTo(m_position + delta);
				if(t.deltaTime > 0)
					m_velocity = delta / t.deltaTime;
				if(t.phase == Touch.Phase.End || t.phase == Touch.Phase.Abort)
					m_touchId = -1;
			}

			if(m_touchId < 0 && m_velocity != Vector2.zero)
			{
				float dt = Time.deltaTime;
				MoveTo(m_position + m_velocity * dt);
				m_velocity = m_inertia > dt ? m_velocity * (1.0f - dt / m_inertia) : Vector2.zero;
			}
		}

		private void MoveTo(Vector2 position)
		{
			m_position.x = Mathf.Clamp(position.x, m_scrollableRect.xMin, m_scrollableRect.xMax);
			m_position.y = Mathf.Clamp(position.y, m_scrollableRect.yMin, m_scrollableRect.yMax);
			m_layer.offset = new Vector2(m_view.x - m_position.x, m_view.y - m_position.y);
		}

		private Layer	m_layer;
		private float	m_inertia;
		private Rect	m_view;
		private Rect	m_scrollableRect;
		private Vector2	m_position;
		private Vector2	m_velocity;
		private Vector2	m_last;
		private int		m_touchId = -1;
	}
}
