using UnityEngine;

namespace dr
{
	/// <summary>
	/// Reward set up in the inspector.
	/// </summary>
	public class InspectorReward : MonoBehaviour
	{
		/// <summary>
		/// One item of an inspector reward.
		/// </summary>
		[System.Serializable]
		public class InspectorRewardItem
		{
		}
	}
}
