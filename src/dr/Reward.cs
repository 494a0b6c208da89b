namespace dr
{
	/// <summary>
	/// A reward to show or pay: its money.
	/// </summary>
	public class Reward
	{
		public Reward(Money.Inspector data)
		{
			m_money = data != null ? new Money(data._Cash, data._Coins) : new Money(0, 0);
		}

		public Money money { get { return m_money; } }

		Money m_money;
	}
}
