// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// An image placeholder with a size; it holds no pixels.
    /// </summary>
    public class Texture : Object
    {
        #region Fields
        int m_width;
        int m_height;
        #endregion

        #region Construction
        protected Texture()
        {
        }
        #endregion

        #region Properties
        public virtual int width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public virtual int height
        {
            get { return m_height; }
            set { m_height = value; }
        }
        #endregion
    }
}
