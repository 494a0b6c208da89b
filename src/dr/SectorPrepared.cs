using UnityEngine;

namespace dr
{
	/// <summary>
	/// Marks a prepared street sector; while inUse the game keeps it when unused sectors are destroyed.
	/// </summary>
	public class SectorPrepared : MonoBehaviour
	{
		public bool inUse;
	}
}
