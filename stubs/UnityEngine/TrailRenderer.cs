// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// A trail left behind a moving object; the stand-in draws nothing.
    /// </summary>
    public class TrailRenderer : Renderer
    {
        #region Fields
        float m_time = 5f;
        #endregion

        #region Properties
        public float time
        {
            get { return m_time; }
            set { m_time = value; }
        }

        public void Clear()
        {
        }
        #endregion
    }
}
