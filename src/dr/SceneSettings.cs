using UnityEngine;

namespace dr
{
	/// <summary>
	/// Settings component of a level scene.
	/// </summary>
	public class SceneSettings : MonoBehaviour
	{
	}
}
