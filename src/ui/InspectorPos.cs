using UnityEngine;

namespace ui
{
	/// <summary>
	/// A position in design units (see UI.CalcRect for the align and scale rules) and a draw order.
	/// </summary>
	[System.Serializable]
	public class InspectorPos
	{
		public int			_X;
		public int			_Y;
		public HAlign		_HAlign = HAlign.Left;
		public VAlign		_VAlign = VAlign.Top;
		public SizeScale	_Scale = SizeScale.Default;
		public int			_Order;
	}
}
