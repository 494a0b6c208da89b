using UnityEngine;

namespace ui
{
	/// <summary>
	/// Screen metrics and placement of design-space rects. UI coordinates are screen pixels with the
	/// origin at the top-left. The design resolution is 1024x768.
	/// </summary>
	public static class UI
	{
		#region Constants
		public const float designWidth = 1024.0f;
		public const float designHeight = 768.0f;
		/// <summary>
		/// Screens with a smaller diagonal (inches, from Screen.dpi) are phones.
		/// </summary>
		const float smallScreenInches = 7.0f;
		#endregion

		#region Screen
		/// <summary>
		/// Reads the screen size; call once the engine's screen size is set.
		/// </summary>
		public static void Init()
		{
			m_screenWidth = UnityEngine.Screen.width;
			m_screenHeight = UnityEngine.Screen.height;
			float dpi = UnityEngine.Screen.dpi;
			m_smallScreen = dpi > 0 && Mathf.Sqrt(m_screenWidth * m_screenWidth + m_screenHeight * m_screenHeight) / dpi < smallScreenInches;
		}

		public static int screenWidth
		{
			get { return m_screenWidth; }
		}

		public static int screenHeight
		{
			get { return m_screenHeight; }
		}

		public static Rect screenRect
		{
			get { return new Rect(0, 0, m_screenWidth, m_screenHeight); }
		}

		public static bool smallScreen
		{
			get { return m_smallScreen; }
		}
		#endregion

		#region Placement
		/// <summary>
		/// Places a design-space rect on the whole screen.
		/// </summary>
		public static Rect CalcRect(Rect rect, HAlign hAlign, VAlign vAlign, SizeScale scale)
		{
			return CalcRect(rect, hAlign, vAlign, scale, screenRect);
		}

		/// <summary>
		/// Places a design-space rect inside parent (pixels); size and offset are scaled by GetScale.
		/// An align name is anchor_pivot: the point of the parent and the point of the control that
		/// lands on it (Center_L: the parent's centre, the control's left edge); a name without suffix
		/// uses the same point for both. Right and Bottom offsets point inwards when negative.
		/// </summary>
		public static Rect CalcRect(Rect rect, HAlign hAlign, VAlign vAlign, SizeScale scale, Rect parent)
		{
			float sx, sy;
			GetScale(scale, out sx, out sy);

			float anchor, pivot;
			GetAlign(hAlign, out anchor, out pivot);
			float width = rect.width * sx;
			float x = parent.x + parent.width * anchor + rect.x * sx - width * pivot;

			// VAlign lists its values in HAlign's order, top for left.
			GetAlign((HAlign)vAlign, out anchor, out pivot);
			float height = rect.height * sy;
			float y = parent.y + parent.height * anchor + rect.y * sy - height * pivot;

			return new Rect(x, y, width, height);
		}

		/// <summary>
		/// Places a control of the given design size at an inspector position inside parent.
		/// </summary>
		public static Rect CalcRect(InspectorPos pos, float width, float height, Rect parent)
		{
			return CalcRect(new Rect(pos._X, pos._Y, width, height), pos._HAlign, pos._VAlign, pos._Scale, parent);
		}

		/// <summary>
		/// Default: both screenHeight / 768. Min, Max: both the smaller, the larger of screenWidth / 1024
		/// and screenHeight / 768. Proportional: each its own (stretched). NoScale: 1.
		/// </summary>
		public static void GetScale(SizeScale scale, out float sx, out float sy)
		{
			float widthScale = m_screenWidth / designWidth;
			float heightScale = m_screenHeight / designHeight;
			switch(scale)
			{
				case SizeScale.Min:				sx = sy = Mathf.Min(widthScale, heightScale); break;
				case SizeScale.Max:				sx = sy = Mathf.Max(widthScale, heightScale); break;
				case SizeScale.Proportional:	sx = widthScale; sy = heightScale; break;
				case SizeScale.NoScale:			sx = sy = 1.0f; break;
				default:						sx = sy = heightScale; break;
			}
		}

		private static void GetAlign(HAlign align, out float anchor, out float pivot)
		{
			switch(align)
			{
				case HAlign.Right:		anchor = 1.0f; pivot = 1.0f; break;
				case HAlign.Center_C:	anchor = 0.5f; pivot = 0.5f; break;
				case HAlign.Center_L:	anchor = 0.5f; pivot = 0.0f; break;
				case HAlign.Center_R:	anchor = 0.5f; pivot = 1.0f; break;
				case HAlign.Left_C:		anchor = 0.0f; pivot = 0.5f; break;
				case HAlign.Left_R:		anchor = 0.0f; pivot = 1.0f; break;
				case HAlign.Right_L:	anchor = 1.0f; pivot = 0.0f; break;
				case HAlign.Right_C:	anchor = 1.0f; pivot = 0.5f; break;
				default:				anchor = 0.0f; pivot = 0.0f; break;
			}
		}
		#endregion

		#region Sound
		/// <summary>
		/// Plays a GUI sound unless sound is switched off.
		/// </summary>
		public static void PlaySound(AudioClip clip)
		{
			if(dr.Sound.soundEnabled)
				dr.Sound.PlaySound(clip);
		}
		#endregion

		private static int	m_screenWidth = 1024;
		private static int	m_screenHeight = 768;
		private static bool	m_smallScreen;
	}
}
