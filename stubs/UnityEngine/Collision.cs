// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// The other side of a collision, passed to OnCollisionEnter.
    /// </summary>
    public class Collision
    {
        #region Fields
        readonly Collider m_collider;
        readonly Vector3 m_relativeVelocity;
        #endregion

        #region Construction
        internal Collision(Collider other, Vector3 relativeVelocity)
        {
            m_collider = other;
            m_relativeVelocity = relativeVelocity;
        }
        #endregion

        #region Properties
        public Collider collider { get { return m_collider; } }
        public GameObject gameObject { get { return m_collider ? m_collider.gameObject : null; } }
        public Transform transform { get { return m_collider ? m_collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_collider ? m_collider.attachedRigidbody : null; } }
        public Vector3 relativeVelocity { get { return m_relativeVelocity; } }
        #endregion
    }
}
