// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	/// <summary>What was drawn this frame (Graphics.DrawTexture, GUI.Label), in order; cleared when a frame starts.
	/// Stand-in only, not part of Unity's API: the host prints it to show the screen.</summary>
	public static class DrawRecord
	{
		/// <summary>One draw call: its place in the frame, "texture" or "label", the screen rectangle in GUI coordinates
		/// (origin top-left), the texture's name or the label's text, and its alpha (1 unless drawn with a colour).</summary>
		public struct Item
		{
			public int order;
			public string kind, texture, text;
			public Rect rect;
			public float alpha;

			public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0,4} {1,-7} [{2:0.#},{3:0.#} {4:0.#}x{5:0.#}] {6}{7}",
				order, kind, rect.x, rect.y, rect.width, rect.height, kind == "label" ? "\"" + text + "\"" : texture, alpha < 1 ? string.Format(CultureInfo.InvariantCulture, " alpha {0:0.##}", alpha) : "");
		}

		static readonly List<Item> m_items = new List<Item>();

		public static IReadOnlyList<Item> items => m_items;

		/// <summary>One line per item.</summary>
		public static string Describe() => string.Concat(m_items.Select(i => i + Environment.NewLine));

		internal static void Add(Rect rect, Texture texture, string text, float alpha = 1) => m_items.Add(new Item
		{
			order = m_items.Count,
			alpha = alpha,
			kind = text == null ? "texture" : "label",
			rect = rect,
			text = text,
			texture = text != null ? null : !texture ? "(none)" : texture.name != "" ? texture.name : "(" + texture.width + "x" + texture.height + ")",
		});

		internal static void Clear() => m_items.Clear();
	}
}
