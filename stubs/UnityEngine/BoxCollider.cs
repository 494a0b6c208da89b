// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A box shape of size around center (local space).</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

		internal override Bounds GetBounds() => Box(center, size);
	}
}
