// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
	/// <summary>Layers by name: Unity's built-in layers (Default 0, TransparentFX 1, Ignore Raycast 2, Water 4, UI 5) and
	/// the game's (enemy 8, enemy_fat 9, hat 10, kickable 11, player 12, ground 13).</summary>
	public struct LayerMask
	{
		static readonly string[] m_names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "enemy", "enemy_fat", "hat", "kickable", "player", "ground" };

		/// <summary>The layer index of the name, or -1 when unknown.</summary>
		public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(m_names, layerName);
	}
}
