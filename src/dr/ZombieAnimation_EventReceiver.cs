using UnityEngine;

namespace dr
{
	/// <summary>
	/// Receiver of a zombie's animation events.
	/// </summary>
	public class ZombieAnimation_EventReceiver : MonoBehaviour
	{
	}
}
