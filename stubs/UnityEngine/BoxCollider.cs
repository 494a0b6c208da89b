// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// A box shape of <see cref="size"/> around <see cref="center"/> (local space).
    /// </summary>
    public class BoxCollider : Collider
    {
        #region Fields
        Vector3 m_center = Vector3.zero;
        Vector3 m_size = Vector3.one;
        #endregion

        #region Properties
        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public Vector3 size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        internal override Bounds ComputeBounds()
        {
            return LocalBoxToWorld(m_center, m_size);
        }
        #endregion
    }
}
