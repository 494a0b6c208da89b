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
		/// Places a design-space rect inside parent (pixels). Size and offset are multiplied by the
		/// scale factors; x = anchor of the parent + rect.x * sx - pivot of the control, y the same way.
		/// SizeScale.Default: sx = sy = screenHeight / 768.
		/// SizeScale.Min: sx = sy = the smaller of screenWidth / 1024 and screenHeight / 768.
		/// SizeScale.Max: sx = sy = the larger of the two.
		/// SizeScale.Proportional: sx = screenWidth / 1024, sy = screenHeight / 768 (stretched).
		/// SizeScale.NoScale: sx = sy = 1.
		/// The align name is anchor_pivot; the anchor is a point of the parent, the pivot the point of
		/// the control that lands there; a name without suffix uses the same point for both.
		/// HAlign.Left: parent's left edge, control's left edge.
		/// HAlign.Right: parent's right edge, control's right edge (offsets to the left are negative).
		/// HAlign.Center_C / Center_L / Center_R: parent's centre, control's centre / left / right edge.
		/// HAlign.Left_C / Left_R: parent's left edge, control's centre / right edge.
		/// HAlign.Right_L / Right_C: parent's right edge, control's left edge / centre.
		/// VAlign.Top: parent's top edge, control's top edge (y grows downwards).
		/// VAlign.Bottom: parent's bottom edge, control's bottom edge (offsets upwards are negative).
		/// VAlign.Center_C / Center_T / Center_B: parent's centre, control's centre / top / bottom edge.
		/// VAlign.Top_C / Top_B: parent's top edge, control's centre / bottom edge.
		/// VAlign.Bottom_T / Bottom_C: parent's bottom edge, control's top edge / centre.
		/// </summary>
		public static Rect CalcRect(Rect rect, HAlign hAlign, VAlign vAlign, SizeScale scale, Rect parent)
		{
			float sx, sy;
			GetScale(scale, out sx, out sy);

			float anchor, pivot;
			GetAlign(hAlign, out anchor, out pivot);
			float width = rect.width * sx;
			float x = parent.x + parent.width * anchor + rect.x * sx - width * pivot;

			GetAlign(vAlign, out anchor, out pivot);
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

		public static void GetScale(SizeScale scale, out float sx, out float sy)
		{
			float wx = m_screenWidth / designWidth;
			float hy = m_screenHeight / designHeight;
			switch(scale)
			{
				case SizeScale.Min:				sx = sy = Mathf.Min(wx, hy); break;
				case SizeScale.Max:				sx = sy = Mathf.Max(wx, hy); break;
				case SizeScale.Proportional:	sx = wx; sy = hy; break;
				case SizeScale.NoScale:			sx = sy = 1.0f; break;
				default:						sx = sy = hy; break;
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

		private static void GetAlign(VAlign align, out float anchor, out float pivot)
		{
			switch(align)
			{
				case VAlign.Bottom:		anchor = 1.0f; pivot = 1.0f; break;
				case VAlign.Center_C:	anchor = 0.5f; pivot = 0.5f; break;
				case VAlign.Center_T:	anchor = 0.5f; pivot = 0.0f; break;
				case VAlign.Center_B:	anchor = 0.5f; pivot = 1.0f; break;
				case VAlign.Top_C:		anchor = 0.0f; pivot = 0.5f; break;
				case VAlign.Top_B:		anchor = 0.0f; pivot = 1.0f; break;
				case VAlign.Bottom_T:	anchor = 1.0f; pivot = 0.0f; break;
				case VAlign.Bottom_C:	anchor = 1.0f; pivot = 0.5f; break;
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
