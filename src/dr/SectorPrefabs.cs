using UnityEngine;

namespace dr
{
	/// <summary>
	/// Set of street sector prefabs.
	/// </summary>
	public class SectorPrefabs : MonoBehaviour
	{
	}
}
