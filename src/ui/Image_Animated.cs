using UnityEngine;

namespace ui
{
	/// <summary>
	/// Frames shown one after another, _FrameTime seconds each, as ManualUpdate advances the time.
	/// A looping animation starts over; otherwise nothing is drawn after the last frame.
	/// </summary>
	public class Image_Animated : Control
	{
		/// <summary>
		/// The first frame gives the size.
		/// </summary>
		[System.Serializable]
		public class InspectorParams
		{
			public InspectorPos		_Pos = new InspectorPos();
			public DRStyle_Image[]	_Frames;
			public float			_FrameTime = 0.1f;
			public bool				_Loop;
		}

		public Image_Animated(InspectorParams p, Rect parent)
		{
			m_params = p;
			rect = Place(p._Pos, p._Frames != null && p._Frames.Length > 0 ? p._Frames[0] : null, parent);
			order = p._Pos._Order;
		}

		/// <summary>
		/// Frames passed since the start; it keeps counting past the last frame.
		/// </summary>
		public int currentFrame
		{
			get { return m_params._FrameTime > 0 ? (int)(m_time / m_params._FrameTime) : 0; }
		}

		public void ManualUpdate(float deltaTime)
		{
			m_time += deltaTime;
		}

		public override void Draw(Renderer2D renderer)
		{
			DRStyle_Image[] frames = m_params._Frames;
			if(frames == null || frames.Length == 0)
				return;

			int frame = m_params._Loop ? currentFrame % frames.Length : currentFrame;
			if(frame < frames.Length)
				DrawStyle(renderer, frames[frame], rect);
		}

		private InspectorParams	m_params;
		private float			m_time;
	}
}
