// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>Immediate drawing; every call is recorded in DrawRecord, nothing is shown.</summary>
	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) =>
			DrawRecord.Add(screenRect, texture, null);

		/// <summary>The texture tinted by the colour; the record keeps the colour's alpha.</summary>
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) =>
			DrawRecord.Add(screenRect, texture, null, color.a);
	}
}
