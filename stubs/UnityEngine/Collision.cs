// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>The other side of a collision, passed to OnCollisionEnter.</summary>
	public class Collision
	{
		readonly Collider m_collider;

		internal Collision(Collider other) => m_collider = other;

		public GameObject gameObject => m_collider ? m_collider.gameObject : null;
	}
}
