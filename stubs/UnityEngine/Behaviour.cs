// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// A component that can be enabled or disabled; disabled MonoBehaviours get no Start, Update or LateUpdate.
    /// </summary>
    public class Behaviour : Component
    {
        #region Fields
        bool m_enabled = true;
        #endregion

        #region Properties
        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>Enabled and on an object active in the hierarchy.</summary>
        public bool isActiveAndEnabled
        {
            get { return m_enabled && !(gameObject is null) && gameObject.activeInHierarchy; }
        }
        #endregion
    }
}
