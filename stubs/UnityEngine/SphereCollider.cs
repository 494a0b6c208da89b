// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A sphere shape of radius around center (local space); its bounds are a cube.</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override Bounds GetBounds() => new Bounds { center = transform.position + transform.rotation * center, size = new Vector3(radius * 2f, radius * 2f, radius * 2f) };
	}
}
