namespace dr
{
	/// <summary>
	/// Looks shop item UIDs up in the global params.
	/// </summary>
	public static class ShopHelpers
	{
		public enum ItemType
		{
			None,
			Location
		}

		/// <summary>Location when a location of the global params has that UID, else None.</summary>
		public static ItemType GetType(UID uid)
		{
			return GetLocation(uid) ? ItemType.Location : ItemType.None;
		}

		/// <summary>The location of the global params with that UID, or null.</summary>
		public static Location GetLocation(UID uid)
		{
			if(!uid || App.globalParams._Locations == null)
				return null;
			foreach(Location location in App.globalParams._Locations)
			{
				if(location && uid.Equals(location.prefabUID))
					return location;
			}
			return null;
		}

		/// <summary>True for an item that unlocks exactly one item.</summary>
		public static bool IsSingleItem(ShopItemBase item)
		{
			return item.itemCount == 1;
		}
	}
}
