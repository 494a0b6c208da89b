using UnityEngine;

namespace dr
{
	/// <summary>
	/// A rank mission: done once its level is completed; pays its reward when the next rank is taken.
	/// </summary>
	public class Mission : MonoBehaviour
	{
		public DRStyle_Image	_RankIconBig;
		/// <summary>Money paid for the mission.</summary>
		public Money.Inspector	_Reward = new Money.Inspector();
		/// <summary>The level to complete.</summary>
		public string			_LevelID;
	}
}
