// Stand-in for the store's billing service (dr.InAppPurchase): the purchase-in-progress flag shared by every store module.
namespace dr
{
	/// <summary>Base of the store modules; holds whether a purchase is in progress.</summary>
	public class InAppPurchase
	{
		#region state
		/// <summary>True while a purchase is in progress (started and not yet completed).</summary>
		public static bool onBuyProduct { get { return m_onBuyProduct; } }
		#endregion

		#region fields
		protected static bool m_onBuyProduct = false;
		#endregion
	}
}
