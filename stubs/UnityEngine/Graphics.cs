// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// Immediate drawing; every call is recorded in DrawRecord, nothing is shown.
    /// </summary>
    public static class Graphics
    {
        #region Drawing
        static readonly Rect FullSource = new Rect(0f, 0f, 1f, 1f);

        public static void DrawTexture(Rect screenRect, Texture texture)
        {
            DrawRecord.AddTexture(screenRect, texture, FullSource, Color.white);
        }

        public static void DrawTexture(Rect screenRect, Texture texture, int leftBorder, int rightBorder, int topBorder, int bottomBorder)
        {
            DrawRecord.AddTexture(screenRect, texture, FullSource, Color.white);
        }

        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder)
        {
            DrawRecord.AddTexture(screenRect, texture, sourceRect, Color.white);
        }

        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color)
        {
            DrawRecord.AddTexture(screenRect, texture, sourceRect, color);
        }
        #endregion
    }
}
