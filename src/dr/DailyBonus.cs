/*
 * Plain MonoBehaviour holding money, reward-item and image-style fields, with no logic.
 */
namespace dr
{
	using UnityEngine;
	using dr.ui;

	public class DailyBonus : MonoBehaviour
	{
		public Money.Inspector			_Money;
		public InspectorReward.InspectorRewardItem[] _Items;
		public Style_Image				_Image;
	}

}
