// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// A shape for the simple physics; a plain Collider is a point at its transform.
    /// </summary>
    public class Collider : Component
    {
        #region Fields
        bool m_enabled = true;
        bool m_isTrigger;
        #endregion

        #region Properties
        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_isTrigger; }
            set { m_isTrigger = value; }
        }

        /// <summary>The world-space axis-aligned box around the shape.</summary>
        public Bounds bounds
        {
            get { return ComputeBounds(); }
        }

        /// <summary>The rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody>(); }
        }

        internal virtual Bounds ComputeBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        internal bool isLive
        {
            get { return IsAlive(this) && m_enabled && gameObject.inScene && gameObject.activeInHierarchy; }
        }

        /// <summary>The world-space box of a local box, through the transform.</summary>
        internal Bounds LocalBoxToWorld(Vector3 center, Vector3 size)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3 e = size * 0.5f;
            Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                b.Encapsulate(m.MultiplyPoint3x4(corner));
            }
            return b;
        }
        #endregion
    }
}
