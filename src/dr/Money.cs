using System;

namespace dr
{
	/// <summary>
	/// An amount of the two currencies: cash (soft) and coins (hard).
	/// </summary>
	public class Money
	{
		/// <summary>
		/// Money as set in the inspector.
		/// </summary>
		[Serializable]
		public class Inspector
		{
			public int _Cash;
			public int _Coins;
		}

		public int cash;
		public int coins;

		public Money(int cash, int coins)
		{
			this.cash = cash;
			this.coins = coins;
		}
	}
}
