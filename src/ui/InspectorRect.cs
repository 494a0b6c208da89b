using UnityEngine;

namespace ui
{
	/// <summary>
	/// A rect in design units placed with UI.CalcRect.
	/// </summary>
	[System.Serializable]
	public class InspectorRect
	{
		public Rect			rect;
		public HAlign		_HAlign = HAlign.Left;
		public VAlign		_VAlign = VAlign.Top;
		public SizeScale	_Scale = SizeScale.Default;
	}
}
