using UnityEngine;

namespace dr
{
	/// <summary>
	/// Empty behaviour used to run coroutines.
	/// </summary>
	public class Dummy : MonoBehaviour
	{
	}
}
