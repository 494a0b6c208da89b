using UnityEngine;
using System;

namespace ui
{
	/// <summary>
	/// A countdown shown as h:mm:ss; ManualUpdate refreshes it from the real time.
	/// </summary>
	public class TimeControl : Control
	{
		/// <summary>
		/// _Width and _Height are the text box size in design units.
		/// </summary>
		[Serializable]
		public class InspectorParams
		{
			public InspectorPos	_Pos = new InspectorPos();
			public int			_Width;
			public int			_Height;
		}

		public TimeControl(InspectorParams p, Rect parent)
		{
			rect = UI.CalcRect(p._Pos, p._Width, p._Height, parent);
			order = p._Pos._Order;
		}

		public void SetTime(TimeSpan time)
		{
			m_endTime = Time.realtimeSinceStartup + (float)time.TotalSeconds;
			ManualUpdate();
		}

		public void ManualUpdate()
		{
			float left = Mathf.Max(0.0f, m_endTime - Time.realtimeSinceStartup);
			TimeSpan timeLeft = TimeSpan.FromSeconds(Mathf.Ceil(left));
			m_text = string.Format("{0}:{1:00}:{2:00}", (int)timeLeft.TotalHours, timeLeft.Minutes, timeLeft.Seconds);
		}

		public override void Draw(Renderer2D renderer)
		{
			DrawText(renderer, m_text, rect);
		}

		private float		m_endTime;
		private string		m_text;
	}
}
