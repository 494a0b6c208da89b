// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// A sound placeholder with a length; it holds no samples.
    /// </summary>
    public sealed class AudioClip : Object
    {
        #region Fields
        float m_length = 0f;
        #endregion

        #region Properties
        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return m_length; }
        }
        #endregion
    }
}
