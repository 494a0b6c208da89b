// Part of the plain stand-in for the Unity engine.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// What was drawn this frame (Graphics.DrawTexture, GUI.DrawTexture, GUI.Label), in order; cleared when a frame
    /// starts. Stand-in only, not part of Unity's API: the host prints it to show the screen.
    /// </summary>
    public static class DrawRecord
    {
        #region Types
        /// <summary>One draw call.</summary>
        public struct Item
        {
            /// <summary>Position in this frame's sequence, from 0.</summary>
            public int order;
            /// <summary>"texture" or "label".</summary>
            public string kind;
            /// <summary>Screen rectangle in GUI coordinates (origin top-left).</summary>
            public Rect rect;
            /// <summary>The texture's name (textures), or null.</summary>
            public string texture;
            /// <summary>The text (labels), or null.</summary>
            public string text;
            /// <summary>The part of the texture drawn (0..1 coordinates).</summary>
            public Rect sourceRect;
            public Color color;

            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture, "{0,4} {1,-7} [{2:0.#},{3:0.#} {4:0.#}x{5:0.#}] {6}",
                    order, kind, rect.x, rect.y, rect.width, rect.height, kind == "label" ? "\"" + text + "\"" : texture);
            }
        }
        #endregion

        #region Fields
        static readonly List<Item> m_items = new List<Item>();
        #endregion

        #region Access
        public static IReadOnlyList<Item> items
        {
            get { return m_items; }
        }

        /// <summary>One line per item.</summary>
        public static string Describe()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Item i in m_items)
                sb.AppendLine(i.ToString());
            return sb.ToString();
        }
        #endregion

        #region Recording
        internal static void AddTexture(Rect rect, Texture texture, Rect sourceRect, Color color)
        {
            Item i = new Item();
            i.order = m_items.Count;
            i.kind = "texture";
            i.rect = rect;
            i.texture = TextureName(texture);
            i.sourceRect = sourceRect;
            i.color = color;
            m_items.Add(i);
        }

        internal static void AddLabel(Rect rect, string text, Color color)
        {
            Item i = new Item();
            i.order = m_items.Count;
            i.kind = "label";
            i.rect = rect;
            i.text = text ?? string.Empty;
            i.sourceRect = new Rect(0f, 0f, 1f, 1f);
            i.color = color;
            m_items.Add(i);
        }

        static string TextureName(Texture texture)
        {
            if (!texture)
                return "(none)";
            return string.IsNullOrEmpty(texture.name) ? "(" + texture.width + "x" + texture.height + ")" : texture.name;
        }

        internal static void Clear()
        {
            m_items.Clear();
        }
        #endregion
    }
}
