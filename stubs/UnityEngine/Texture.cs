// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>An image placeholder with a size; it holds no pixels.</summary>
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}
}
