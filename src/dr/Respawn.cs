using UnityEngine;

namespace dr
{
	/// <summary>
	/// Respawn point component.
	/// </summary>
	public class Respawn : MonoBehaviour
	{
	}
}
