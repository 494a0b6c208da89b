/*
 * Holds the enemies that receive manual updates. AddEnemy and RemoveEnemy keep each enemy's
 * inUpdateQueue flag in step with its presence in the list, and UpdateEnemies and SetEnemiesTarget
 * pass one call on to every listed enemy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dr
{
    public class EnemyManager
    {
        #region Public Data

        public List<Enemy> Enemies { get { return m_enemies; } }

        #endregion

        #region Public

        public EnemyManager() 
        {
        }
        
        public void AddEnemy(Enemy e)
        {
            // Null or destroyed enemies (Unity's bool conversion) are ignored, and so are enemies
            // already flagged, which prevents duplicates.
            if (!e || e.inUpdateQueue) return;

            m_enemies.Add(e);
            e.SetInUpdateQueue(true);
        }
        public void RemoveEnemy(Enemy e)
        {
            // An enemy not flagged as queued is left alone, so a second removal does nothing.
            if (!e || !e.inUpdateQueue) return;
            m_enemies.Remove(e);
            e.SetInUpdateQueue(false);
        }

        public void SetEnemiesTarget(IAttackTarget target)
        {
            // foreach over the live list: an enemy's Attack must not call AddEnemy or RemoveEnemy,
            // because changing the list during enumeration throws InvalidOperationException.
            foreach (Enemy e in m_enemies)
            {
                e.Attack(target);
            }
        }

        public void UpdateEnemies(float dt)
        {
            // The same rule holds here: ManualUpdate must not add or remove enemies while this
            // loop runs.
            foreach (Enemy e in m_enemies)
            {
                e.ManualUpdate(dt);
            }
        }

        #endregion

        #region Private

        List<Enemy> m_enemies = new List<Enemy>(128);

        #endregion
    }
}
