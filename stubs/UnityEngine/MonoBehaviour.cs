// Part of the plain stand-in for the Unity engine.
using System.Collections;

namespace UnityEngine
{
	/// <summary>Base of game scripts. Messages (Awake, Start, Update, ...) are found by name, private ones too.</summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield now, then steps it once a frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (gameObject.activeInHierarchy)
				return EngineLoop.StartCoroutine(this, routine);
			Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
			return null;
		}
	}
}
