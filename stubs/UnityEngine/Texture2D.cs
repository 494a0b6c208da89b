// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// A 2D image placeholder: it knows its size, reads the size of PNG and JPEG data and encodes a blank PNG.
    /// </summary>
    public class Texture2D : Texture
    {
        #region Construction
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal Texture2D() : this(8, 8)
        {
        }
        #endregion

        #region Methods
        /// <summary>A valid PNG of this size with all pixels transparent.</summary>
        public byte[] EncodeToPNG()
        {
            return ImageData.EncodeBlankPng(width, height);
        }

        /// <summary>Takes the size of PNG or JPEG data; false (size kept) when the data is neither.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ImageData.TryReadSize(data, out w, out h))
                return false;
            width = w;
            height = h;
            return true;
        }

        public void Apply()
        {
        }
        #endregion
    }
}
