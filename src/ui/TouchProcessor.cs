using UnityEngine;
using System.Collections.Generic;

namespace ui
{
	/// <summary>
	/// Turns the engine's touches of this frame into ui.Touch with UI coordinates (origin top-left).
	/// Without touches the left mouse button is touch id 0.
	/// </summary>
	public class TouchProcessor
	{
		public List<Touch> touches
		{
			get { return m_touches; }
		}

		public void ProcessTouches()
		{
			m_touches.Clear();

			int count = Input.touchCount;
			if(count > 0)
			{
				for(int i = 0; i < count; ++i)
				{
					UnityEngine.Touch t = Input.GetTouch(i);
					Touch.Phase phase;
					switch(t.phase)
					{
						case TouchPhase.Began:		phase = Touch.Phase.Begin; break;
						case TouchPhase.Moved:		phase = Touch.Phase.Move; break;
						case TouchPhase.Ended:		phase = Touch.Phase.End; break;
						case TouchPhase.Canceled:	phase = Touch.Phase.Abort; break;
						default:					continue;
					}
					Add(t.fingerId, t.position, t.deltaTime, phase);
				}
				return;
			}

			Vector2 mouse = Input.mousePosition;
			if(Input.GetMouseButtonDown(0))
				Add(0, mouse, Time.deltaTime, Touch.Phase.Begin);
			else if(Input.GetMouseButton(0))
				Add(0, mouse, Time.deltaTime, Touch.Phase.Move);
			if(Input.GetMouseButtonUp(0))
				Add(0, mouse, Time.deltaTime, Touch.Phase.End);
		}

		/// <summary>
		/// position is in engine pixels with the origin at the bottom-left.
		/// </summary>
		private void Add(int id, Vector2 position, float deltaTime, Touch.Phase phase)
		{
			Touch t = new Touch();
			t.id = id;
			t.x = Mathf.RoundToInt(position.x);
			t.y = UnityEngine.Screen.height - Mathf.RoundToInt(position.y);
			t.deltaTime = deltaTime;
			t.phase = phase;
			m_touches.Add(t);
		}

		private List<Touch>	m_touches = new List<Touch>();
	}
}
