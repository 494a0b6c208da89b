// Stand-in for the store's billing service (dr.InAppPurchase_Unity): the store answers unpaid.
using System.Collections.Generic;

namespace dr
{
	/// <summary>
	/// The store module. The store gives no product list, so purchases are not available and BuyProduct
	/// answers false. Only a test's own call (TestSetProducts, TestCompletePurchase) may give it products or
	/// complete a purchase.
	/// </summary>
	public class InAppPurchase_Unity : InAppPurchase
	{
		#region transactions
		/// <summary>A finished purchase waiting to be processed by the game.</summary>
		public sealed class Transaction
		{
			/// <summary>The product bought.</summary>
			public readonly string productID;

			/// <summary>True when the purchase was restored rather than newly bought.</summary>
			public readonly bool restored;

			public Transaction(string productID, bool restored)
			{
				this.productID = productID;
				this.restored = restored;
			}
		}

		/// <summary>Takes the finished transactions, oldest first; empty when there are none.</summary>
		public Transaction[] PopFinishedTransactions()
		{
			Transaction[] finished = m_finished.ToArray();
			m_finished.Clear();
			return finished;
		}
		#endregion

		#region state
		/// <summary>True when the store has answered with a product list.</summary>
		public bool hasProductList { get { return m_products.Count > 0; } }

		/// <summary>True when products can be bought: the store has answered with a product list.</summary>
		public bool isInAppPurchaseAvailable { get { return hasProductList; } }

		/// <summary>True while a purchase is in progress.</summary>
		public bool onBuyingProducts { get { return m_onBuyProduct; } }

		/// <summary>The ids in the store's product list; empty unless a test set some.</summary>
		public string[] productIds { get { return m_products.ToArray(); } }

		/// <summary>The product being bought, or null when no purchase is in progress.</summary>
		public string pendingProductId { get { return m_pendingProductId; } }
		#endregion

		#region calls
		/// <summary>Connects to the store and asks for the product list.</summary>
		public void Init()
		{
			RequestProducts();
		}

		/// <summary>The app is quitting: a purchase in progress is abandoned.</summary>
		public void OnApplicationQuit()
		{
			m_pendingProductId = null;
			m_onBuyProduct = false;
		}

		/// <summary>Asks the store for the product list; it answers with none unless a test set some.</summary>
		public void RequestProducts()
		{
			m_products.Clear();
			m_products.AddRange(m_storeProducts);
		}

		/// <summary>Forgets the product list received from the store.</summary>
		public void ResetProducts()
		{
			m_products.Clear();
		}

		/// <summary>
		/// Starts buying the product and answers true; answers false when purchases are not available or the
		/// product is not in the list. The purchase stays in progress until a test completes it.
		/// </summary>
		public bool BuyProduct(string productId)
		{
			if (!isInAppPurchaseAvailable || m_onBuyProduct || !m_products.Contains(productId))
				return false;

			m_pendingProductId = productId;
			m_onBuyProduct = true;
			return true;
		}
		#endregion

		#region test only
		/// <summary>Test only: makes the store answer with these products, now and on later requests.</summary>
		public void TestSetProducts(params string[] ids)
		{
			m_storeProducts.Clear();
			if (ids != null)
				m_storeProducts.AddRange(ids);
			RequestProducts();
		}

		/// <summary>
		/// Test only: completes a purchase of the product (paid, or restored) and queues its transaction.
		/// Ends the purchase in progress when it is for this product.
		/// </summary>
		public void TestCompletePurchase(string productId, bool restored)
		{
			if (m_pendingProductId == productId)
			{
				m_pendingProductId = null;
				m_onBuyProduct = false;
			}
			m_finished.Add(new Transaction(productId, restored));
		}
		#endregion

		#region fields
		private readonly List<string> m_storeProducts = new List<string>();
		private readonly List<string> m_products = new List<string>();
		private readonly List<Transaction> m_finished = new List<Transaction>();
		private string m_pendingProductId = null;
		#endregion
	}
}
