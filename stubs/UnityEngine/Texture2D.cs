// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A 2D image placeholder: it knows its size and encodes a blank PNG of it.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		internal Texture2D() : this(8, 8)
		{
		}

		/// <summary>A valid PNG of this size with all pixels transparent.</summary>
		public byte[] EncodeToPNG() => ImageData.EncodeBlankPng(width, height);
	}
}
