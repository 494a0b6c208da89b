using UnityEngine;

namespace dr
{
	/// <summary>
	/// Animated zombie with a skinned mesh; rays are tested against the mesh in its current pose.
	/// </summary>
	public class Zombie_Animated : Enemy
	{
		[SerializeField] Transform _Chest;
		[SerializeField] float _Health;

		pellavel.SkinnedCollisionHelper m_collisionHelper;
		float m_health;

		public Transform chest { get { return _Chest; } }

		public override Vector3 chestPosition { get { return _Chest ? _Chest.position : m_transform.position; } }

		public override float health { get { return m_health; } }

		/// <summary>
		/// Alive again with _Health times the multiplier.
		/// </summary>
		public override void Reset(float healthMultiplier)
		{
			m_alive = true;
			m_health = _Health * healthMultiplier;
		}

		public override void Attack(IAttackTarget target)
		{
			m_target = target;
		}

		public override bool Hurt(float amount, Vector3 fromDirection, bool fragmentOnDeath)
		{
			return TakeDamage(amount);
		}

		public override bool Hurt(float amount, Vector3 fromDirection, bool fragmentOnDeath, bool showBlood)
		{
			return TakeDamage(amount);
		}

		public override bool Hurt(float amount, Vector3 fromDirection, float impulse, bool fragmentOnDeath)
		{
			return TakeDamage(amount);
		}

		public override bool Explode(float amount, Vector3 fromDirection)
		{
			return TakeDamage(amount);
		}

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
			Reset(1f);
		}

		/// <summary>
		/// True for the blow that kills: the zombie is no longer alive and leaves the level's enemy manager.
		/// </summary>
		bool TakeDamage(float amount)
		{
			if (!m_alive)
				return false;

			m_health -= amount;
			if (m_health > 0f)
				return false;

			m_alive = false;
			if (App.enemies != null)
				App.enemies.RemoveEnemy(this);
			return true;
		}
	}
}
