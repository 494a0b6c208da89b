// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>Immediate-mode GUI; labels are recorded in DrawRecord.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text) => DrawRecord.Add(position, null, text ?? "");
	}
}
