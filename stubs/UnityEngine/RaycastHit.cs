// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// What a Physics.Raycast hit.
    /// </summary>
    public struct RaycastHit
    {
        #region Fields
        Vector3 m_point;
        Vector3 m_normal;
        float m_distance;
        Collider m_collider;
        #endregion

        #region Construction
        internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
        {
            m_point = point;
            m_normal = normal;
            m_distance = distance;
            m_collider = collider;
        }
        #endregion

        #region Properties
        public Vector3 point { get { return m_point; } set { m_point = value; } }
        public Vector3 normal { get { return m_normal; } set { m_normal = value; } }
        public float distance { get { return m_distance; } set { m_distance = value; } }
        public Collider collider { get { return m_collider; } }
        public Transform transform { get { return m_collider ? m_collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_collider ? m_collider.attachedRigidbody : null; } }
        #endregion
    }
}
