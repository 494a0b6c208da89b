using UnityEngine;

namespace dr
{
	/// <summary>
	/// Achievement component of the game's achievements list.
	/// </summary>
	public class Achievement : MonoBehaviour
	{
	}
}
