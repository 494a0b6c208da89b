using UnityEngine;

namespace dr
{
	/// <summary>
	/// State of the level being played: the player's facing, zombies killed by weapon and by grenade per
	/// enemy type, and the most zombies a single explosion took. A new instance starts each (re)start.
	/// </summary>
	public class LevelStates
	{
		#region Public Interface

		public Vector3 Player_Direction = Vector3.forward;

		public int maxExplodedZombies { get { return m_maxExplodedZombies; } }

		public void AddKilledZombie_Weapon(Enemy.EnemyType type)
		{
			m_killedWeapon[(int)type]++;
		}

		public void AddKilledZombie_Grenade(Enemy.EnemyType type)
		{
			m_killedGrenade[(int)type]++;
		}

		public int GetKilledZombies_Weapon(Enemy.EnemyType type)
		{
			return m_killedWeapon[(int)type];
		}

		public int GetKilledZombies_Grenade(Enemy.EnemyType type)
		{
			return m_killedGrenade[(int)type];
		}

		/// <summary>
		/// Keeps the largest count reported.
		/// </summary>
		public void SetMaxExplodedZombies(int count)
		{
			if (count > m_maxExplodedZombies)
				m_maxExplodedZombies = count;
		}

		#endregion

		#region Private Data

		static readonly int ENEMY_TYPES = System.Enum.GetValues(typeof(Enemy.EnemyType)).Length;

		int[] m_killedWeapon = new int[ENEMY_TYPES];
		int[] m_killedGrenade = new int[ENEMY_TYPES];
		int m_maxExplodedZombies;

		#endregion
	}
}
