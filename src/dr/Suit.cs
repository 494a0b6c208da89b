using UnityEngine;

namespace dr
{
	/// <summary>
	/// Player suit; each subclass reports its suit type.
	/// </summary>
	public abstract class Suit : MonoBehaviour
	{
		public enum SuitType
		{
			Default,
			AdditionalHealth,
			MegaHealth,
			MegaReward,
			QuickReload,
			Magnet,
		}

		public abstract SuitType suitType { get; }
	}
}
