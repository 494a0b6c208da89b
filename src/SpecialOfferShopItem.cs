/// <summary>
/// An in-app offer shown in its own window; hidden offers are left out of the random offers.
/// </summary>
public class SpecialOfferShopItem : dr.ShopItemBase
{
	public bool	_Hidden;
	/// <summary>Length of the offer's timer, started by Account.StartCurrentOfferTimer.</summary>
	public int	_TimerHours = 24;

	public bool hidden { get { return _Hidden; } }
}
