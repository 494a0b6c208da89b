// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// Something drawn in 3D; the stand-in draws nothing.
    /// </summary>
    public class Renderer : Component
    {
        #region Fields
        bool m_enabled = true;
        Transform m_probeAnchor;
        #endregion

        #region Properties
        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>The transform whose position light probes are sampled at.</summary>
        public Transform probeAnchor
        {
            get { return m_probeAnchor; }
            set { m_probeAnchor = value; }
        }

        public bool isVisible
        {
            get { return false; }
        }
        #endregion
    }
}
