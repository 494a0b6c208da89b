// Part of the plain stand-in for the Unity engine.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Base of game scripts. Messages (Awake, Start, Update, ...) are found by name, private ones too.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        #region Coroutines
        /// <summary>Runs the routine to its first yield now, then steps it once a frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this);
        }
        #endregion
    }
}
