// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
	/// <summary>An RGBA colour with components in 0..1.</summary>
	[Serializable]
	public struct Color
	{
		public float r, g, b, a;
	}
}
