// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A sphere shape of <see cref="radius"/> around <see cref="center"/> (local space); its bounds are a cube.
    /// </summary>
    public class SphereCollider : Collider
    {
        #region Fields
        Vector3 m_center = Vector3.zero;
        float m_radius = 0.5f;
        #endregion

        #region Properties
        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public float radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        internal override Bounds ComputeBounds()
        {
            Vector3 s = transform.lossyScale;
            float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            float d = m_radius * scale * 2f;
            return new Bounds(transform.TransformPoint(m_center), new Vector3(d, d, d));
        }
        #endregion
    }
}
