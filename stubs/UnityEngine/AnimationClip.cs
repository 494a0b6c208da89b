// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// An animation placeholder with a length; nothing is animated.
    /// </summary>
    public sealed class AnimationClip : Object
    {
        #region Fields
        float m_length = 0f;
        #endregion

        #region Properties
        public float length
        {
            get { return m_length; }
        }
        #endregion
    }
}
