using UnityEngine;

namespace dr
{
	/// <summary>
	/// Animated zombie with a skinned mesh; rays are tested against the mesh in its current pose.
	/// </summary>
	public class Zombie_Animated : Enemy
	{
		[SerializeField] Transform _Chest;

		pellavel.SkinnedCollisionHelper m_collisionHelper;

		public Transform chest { get { return _Chest; } }

		public override Vector3 chestPosition { get { return _Chest ? _Chest.position : m_transform.position; } }

		/// <summary>
		/// Tests the ray against the skinned mesh; triangleIndex is the offset into the mesh's triangles.
		/// </summary>
		public bool Raycast(Ray ray, out int triangleIndex, out Vector3 hitPoint)
		{
			if (m_collisionHelper == null)
			{
				m_collisionHelper = new pellavel.SkinnedCollisionHelper();
				m_collisionHelper.Init(GetComponentInChildren<SkinnedMeshRenderer>());
			}
			return m_collisionHelper.Raycast(ray, out triangleIndex, out hitPoint);
		}

		void Awake()
		{
			m_transform = transform;
		}
	}
}
