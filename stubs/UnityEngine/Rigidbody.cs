// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// How a force is applied.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

    /// <summary>
    /// A body moved each frame by its velocity (and gravity) unless kinematic; there is no collision response.
    /// </summary>
    public class Rigidbody : Component
    {
        #region Fields
        float m_mass = 1f;
        bool m_isKinematic;
        bool m_useGravity = true;
        float m_drag;
        [NonSerialized] Vector3 m_velocity;
        [NonSerialized] Vector3 m_angularVelocity;
        [NonSerialized] Vector3 m_force;
        [NonSerialized] Vector3 m_torque;
        #endregion

        #region Properties
        public Vector3 velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }

        /// <summary>Radians per second around each axis.</summary>
        public Vector3 angularVelocity
        {
            get { return m_angularVelocity; }
            set { m_angularVelocity = value; }
        }

        public float mass
        {
            get { return m_mass; }
            set { m_mass = value > 1E-07f ? value : 1E-07f; }
        }

        public bool isKinematic
        {
            get { return m_isKinematic; }
            set { m_isKinematic = value; }
        }

        public bool useGravity
        {
            get { return m_useGravity; }
            set { m_useGravity = value; }
        }

        public float drag
        {
            get { return m_drag; }
            set { m_drag = value; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }
        #endregion

        #region Forces
        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        /// <summary>Impulse changes velocity by force/mass at once; Force is applied over the next step. Ignored when kinematic.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_isKinematic)
                return;
            switch (mode)
            {
                case ForceMode.Force: m_force += force; break;
                case ForceMode.Acceleration: m_force += force * m_mass; break;
                case ForceMode.Impulse: m_velocity += force / m_mass; break;
                case ForceMode.VelocityChange: m_velocity += force; break;
            }
        }

        public void AddTorque(Vector3 torque)
        {
            AddTorque(torque, ForceMode.Force);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (m_isKinematic)
                return;
            switch (mode)
            {
                case ForceMode.Force: m_torque += torque; break;
                case ForceMode.Acceleration: m_torque += torque * m_mass; break;
                case ForceMode.Impulse: m_angularVelocity += torque / m_mass; break;
                case ForceMode.VelocityChange: m_angularVelocity += torque; break;
            }
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
        }

        /// <summary>Pushes away from the explosion (moved down by upwardsModifier), falling off linearly to zero at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 center = transform.position;
            Vector3 origin = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            float distance = Vector3.Distance(center, explosionPosition);
            float falloff = 1f;
            if (explosionRadius > 0f)
            {
                if (distance > explosionRadius)
                    return;
                falloff = 1f - distance / explosionRadius;
            }
            Vector3 dir = (center - origin).normalized;
            if (dir.sqrMagnitude == 0f)
                dir = Vector3.up;
            AddForce(dir * (explosionForce * falloff), mode);
        }
        #endregion

        #region Step
        internal void Step(float dt)
        {
            if (!m_isKinematic)
            {
                foreach (ConstantForce cf in GetComponents<ConstantForce>())
                    if (cf.enabled)
                    {
                        m_force += cf.force;
                        m_torque += cf.torque;
                    }
                Vector3 acc = m_force / m_mass;
                if (m_useGravity)
                    acc += Physics.gravity;
                m_velocity += acc * dt;
                m_angularVelocity += m_torque / m_mass * dt;
                if (m_drag > 0f)
                    m_velocity *= Math.Max(0f, 1f - m_drag * dt);
                transform.position += m_velocity * dt;
                float angle = m_angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                if (angle > 0f)
                    transform.rotation = Quaternion.AngleAxis(angle, m_angularVelocity) * transform.rotation;
            }
            m_force = Vector3.zero;
            m_torque = Vector3.zero;
        }
        #endregion
    }
}
