using UnityEngine;
using System.Collections.Generic;

namespace ui
{
	/// <summary>
	/// Owns the menu's layers: routes touches to them, gathers their events and draws them from
	/// Layer0 up (layers of one render layer in creation order).
	/// </summary>
	public class LayerManager
	{
		#region Layers
		public Layer CreateLayer(string name, Renderer2D.RenderLayer renderLayer)
		{
			Layer layer = new Layer(this, name, renderLayer);
			// Inserted after every layer of the same or a lower render layer.
			int index = m_layers.FindIndex(l => l.renderLayer > renderLayer);
			if(index < 0)
				m_layers.Add(layer);
			else
				m_layers.Insert(index, layer);
			return layer;
		}

		public void DestroyLayer(string name)
		{
			foreach(Layer layer in m_layers.FindAll(l => l.name == name))
			{
				layer.Destroy();
				m_layers.Remove(layer);
			}
		}

		public void Destroy()
		{
			foreach(Layer layer in m_layers)
				layer.Destroy();
			m_layers.Clear();
			m_captured.Clear();
			m_events.Clear();
		}
		#endregion

		#region Events
		/// <summary>
		/// The events the layers queued since the last ClearEvents, oldest first.
		/// </summary>
		public Event[] events
		{
			get { return m_events.ToArray(); }
		}

		public void ClearEvents()
		{
			m_events.Clear();
		}

		public void QueueEvent(Event e)
		{
			m_events.Add(e);
		}
		#endregion

		#region Touches
		/// <summary>
		/// The touch goes to the topmost visible, enabled layer with a visible control under the
		/// point; that layer gets the rest of the touch.
		/// </summary>
		public void OnTouchBegin(int id, int x, int y, float deltaTime)
		{
			m_captured.Remove(id);
			for(int i = m_layers.Count - 1; i >= 0; --i)
			{
				Layer layer = m_layers[i];
				if(layer.visible && layer.enabled && layer.HitTest(x, y))
				{
					m_captured[id] = layer;
					break;
				}
			}
			Deliver(id, x, y, deltaTime, Touch.Phase.Begin);
		}

		public void OnTouchMove(int id, int x, int y, float deltaTime)
		{
			Deliver(id, x, y, deltaTime, Touch.Phase.Move);
		}

		public void OnTouchEnd(int id, int x, int y, float deltaTime)
		{
			Deliver(id, x, y, deltaTime, Touch.Phase.End);
			m_captured.Remove(id);
		}

		public void OnTouchAbort(int id, int x, int y, float deltaTime)
		{
			Deliver(id, x, y, deltaTime, Touch.Phase.Abort);
			m_captured.Remove(id);
		}

		private void Deliver(int id, int x, int y, float deltaTime, Touch.Phase phase)
		{
			Layer layer;
			if(!m_captured.TryGetValue(id, out layer) || !m_layers.Contains(layer))
				return;

			Touch t = new Touch();
			t.id = id;
			t.x = x;
			t.y = y;
			t.deltaTime = deltaTime;
			t.phase = phase;
			layer.OnTouch(t);
		}
		#endregion

		/// <summary>
		/// Redraws the layers' pictures.
		/// </summary>
		public void ManualUpdate()
		{
			foreach(Layer layer in m_layers.ToArray())
				layer.ManualUpdate();
		}

		private List<Layer>				m_layers = new List<Layer>();
		private Dictionary<int, Layer>	m_captured = new Dictionary<int, Layer>();
		private List<Event>				m_events = new List<Event>();
	}
}
