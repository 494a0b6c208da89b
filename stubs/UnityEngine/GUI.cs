// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// Immediate-mode GUI; labels and textures are recorded in DrawRecord with the current color.
    /// </summary>
    public static class GUI
    {
        #region Properties
        public static Color color { get; set; } = Color.white;

        public static int depth { get; set; }
        #endregion

        #region Drawing
        public static void Label(Rect position, string text)
        {
            DrawRecord.AddLabel(position, text, color);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            DrawRecord.AddTexture(position, image, new Rect(0f, 0f, 1f, 1f), color);
        }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
        {
            DrawRecord.AddTexture(position, image, texCoords, color);
        }
        #endregion
    }
}
