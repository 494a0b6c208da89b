// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
	/// <summary>How a force is applied.</summary>
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	/// <summary>A body moved each frame by its velocity (and gravity) unless kinematic; there is no collision response.</summary>
	public class Rigidbody : Component
	{
		float m_mass = 1f;
		[NonSerialized] Vector3 m_velocity, m_angularVelocity, m_force, m_torque;

		public Vector3 velocity { get => m_velocity; set => m_velocity = value; }
		public float mass { get => m_mass; set => m_mass = Math.Max(value, 1E-07f); }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;

		/// <summary>Impulse changes velocity by force/mass at once; Force is applied over the next step. Ignored when kinematic.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => Add(ref m_velocity, ref m_force, force, mode);

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => Add(ref m_angularVelocity, ref m_torque, torque, mode);

		void Add(ref Vector3 velocity, ref Vector3 accumulated, Vector3 force, ForceMode mode)
		{
			if (isKinematic)
				return;
			if (mode == ForceMode.Force)
				accumulated += force;
			else if (mode == ForceMode.Acceleration)
				accumulated += force * m_mass;
			else
				velocity += mode == ForceMode.Impulse ? force / m_mass : force;
		}

		/// <summary>Pushes away from the explosion (moved down by upwardsModifier), falling off linearly to zero at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 away = transform.position - explosionPosition, dir = (away + new Vector3(0f, upwardsModifier, 0f)).normalized;
			if (explosionRadius > 0f && away.magnitude > explosionRadius)
				return;
			AddForce((dir.sqrMagnitude == 0f ? Vector3.up : dir) * (explosionForce * (explosionRadius > 0f ? 1f - away.magnitude / explosionRadius : 1f)), mode);
		}

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				foreach (ConstantForce cf in GetComponents<ConstantForce>())
					if (cf.enabled)
						m_force += cf.force;
				m_velocity += (m_force / m_mass + (useGravity ? new Vector3(0f, -9.81f, 0f) : Vector3.zero)) * dt;
				m_angularVelocity += m_torque / m_mass * dt;
				transform.position += m_velocity * dt;
				float angle = m_angularVelocity.magnitude * dt * Mathf.Rad2Deg;
				if (angle > 0f)
					transform.rotation = Quaternion.AngleAxis(angle, m_angularVelocity) * transform.rotation;
			}
			m_force = m_torque = Vector3.zero;
		}
	}
}
