namespace dr
{
	/// <summary>
	/// Records the store's finished transactions as purchases on the account and, unless silent,
	/// tells the player in an OK dialog whose event carries EventParams.
	/// </summary>
	public class InAppProcessor
	{
		public delegate void CreateOkDialogDelegate(string text1, string text2, global::ui.Event okEvent);

		public enum State
		{
			Purchased,
			Restored
		}

		public class EventParams
		{
			public State state;

			public EventParams(State state)
			{
				this.state = state;
			}
		}

		public void Init(CreateOkDialogDelegate createOkDialog, string eventName)
		{
			m_createOkDialog = createOkDialog;
			m_eventName = eventName;
		}

		/// <summary>Transactions are recorded with no dialog.</summary>
		public void SetSilent()
		{
			m_silent = true;
		}

		/// <summary>
		/// Records the finished transactions, reports the bought (not restored) ones and saves the account; true when
		/// there were any.
		/// The dialog says Restored only when every transaction was restored.
		/// </summary>
		public bool ProcessTransactions()
		{
			if(App.InApp == null)
				return false;
			InAppPurchase_Unity.Transaction[] transactions = App.InApp.PopFinishedTransactions();
			if(transactions.Length == 0)
				return false;

			bool restored = true;
			foreach(InAppPurchase_Unity.Transaction transaction in transactions)
			{
				App.account.AddPurchase(transaction.productID);
				if(!transaction.restored)
					DR_STAT.OnProductPurchased(transaction.productID);
				restored &= transaction.restored;
			}
			App.account.Save();

			if(!m_silent && m_createOkDialog != null)
			{
				State state = restored ? State.Restored : State.Purchased;
				m_createOkDialog(restored ? "Purchases restored" : "Purchase complete", "Thank you!",
					new global::ui.Event(m_eventName, new EventParams(state)));
			}
			return true;
		}

		CreateOkDialogDelegate m_createOkDialog;
		string m_eventName;
		bool m_silent;
	}
}
