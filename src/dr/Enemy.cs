/*
 * Base component for enemies that are updated as a group rather than through Unity's own Update:
 * it exposes position, liveness, type and update-queue membership, and implements IAttackTarget
 * with transform-based or empty defaults that derived enemies override. EnemyManager calls
 * ManualUpdate on each listed enemy and changes the queue flag through SetInUpdateQueue, which is
 * how an enemy is kept from being listed twice.
 */
using UnityEngine;

namespace dr
{
    public class Enemy : MonoBehaviour, IAttackTarget
    {
        public enum EnemyType
        {
            Ordinary,
            Fat,
        }
        #region Public Interface

        public Vector3 Pos { get { return m_transform.position;} }

        /// <summary>
        /// A target only counts while its own valid check passes, so a destroyed target reads as no
        /// target even though m_target still holds it.
        /// </summary>
        public bool hasTarget { get { return m_target != null && m_target.valid; } }

        public bool Alive { get { return m_alive; } }

        public EnemyType enemyType { get { return m_enemyType; } }

        public bool inUpdateQueue { get { return m_inUpdateQueue; } }
        /// <summary>
        /// The base returns zero health and its lifecycle and combat methods do nothing; any
        /// behaviour comes from derived enemies.
        /// </summary>
        public virtual float health { get { return 0.0f; } }

        public virtual void CacheAll() { }
        public virtual void Reset(float healthMultiplier) { }
        public virtual void Deactivate() { }
        public virtual void FadeOut(float time) { }
        public virtual void Attack(IAttackTarget target) { }
        public virtual void SetRandomWalkMode(bool enable) { }

        #endregion

        #region protected Data

        protected Transform m_transform;
        protected IAttackTarget m_target;
        protected bool m_alive;
        protected bool m_inUpdateQueue;
        protected EnemyType m_enemyType = EnemyType.Ordinary;
        #endregion

        #region IAttackTarget

        /// <summary>
        /// Uses UnityEngine.Object's overloaded equality, so valid turns false once the component
        /// has been destroyed, even while other code still holds a reference to it.
        /// </summary>
        public bool valid { get { return this != null; } }
    	public Vector3 position { get { return m_transform.position; } }
    	/// <summary>
    	/// Without an override, head, head and chest positions all fall back to the enemy's root
    	/// transform.
    	/// </summary>
    	public virtual Transform head { get { return m_transform; } }
    	public virtual Vector3 headPosition { get { return m_transform.position; } }
    	public virtual Vector3 chestPosition { get { return m_transform.position; } }
    	/// <summary>
    	/// By default every Hurt overload and Explode report false and change nothing.
    	/// </summary>
    	public virtual bool Hurt(float amount, Vector3 fromDirection, bool fragmentOnDeath) { return false; }
        public virtual bool Hurt(float amount, Vector3 fromDirection, bool fragmentOnDeath, bool showBlood) { return false; }
        public virtual bool Hurt(float amount, Vector3 fromDirection, float impulse, bool fragmentOnDeath) { return false; }
        public virtual bool Explode(float amount, Vector3 fromDirection) { return false; }
        public virtual void HeadShot() { }
        public virtual void Freeze() { }
        public virtual void AttachGameObject(GameObject go) { }

        #endregion

        public virtual void ManualUpdate(float dt)
        {
        }

    	/// <summary>
    	/// Internal so the flag is changed by EnemyManager.AddEnemy and RemoveEnemy; setting it
    	/// anywhere else lets the flag disagree with list membership, after which AddEnemy or
    	/// RemoveEnemy skip the enemy.
    	/// </summary>
    	internal void SetInUpdateQueue(bool inQueue) { m_inUpdateQueue = inQueue; }
    }
}
