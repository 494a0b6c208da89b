using UnityEngine;

namespace dr
{
	/// <summary>
	/// A shop item: the items it unlocks (by UID) and, for in-app items, the store product.
	/// </summary>
	public class ShopItemBase : MonoBehaviour
	{
		public bool		_InApp;
		public string	_ProductID;
		/// <summary>Ids of the unlocked items (levels, locations...); an empty id is no item.</summary>
		public string[]	_Items;

		public bool inApp { get { return _InApp; } }
		public string inApp_productID { get { return _ProductID; } }
		public int itemCount { get { return _Items != null ? _Items.Length : 0; } }

		/// <summary>The UID of the item at index, or null for an empty id.</summary>
		public UID GetItemUID(int index)
		{
			return string.IsNullOrEmpty(_Items[index]) ? null : new UID(_Items[index]);
		}
	}
}
