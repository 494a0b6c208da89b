using UnityEngine;

namespace dr
{
	/// <summary>
	/// A map location sold in the shop, with the parts drawn on the map while it is locked.
	/// </summary>
	public class Location : MonoBehaviour
	{
		public string								_LocationID;
		public global::ui.Image.InspectorParams2	_MapImage;
		public global::ui.Image.InspectorParams2	_MapLock;
		public global::ui.StaticText.InspectorParams	_MapTitle;
		public global::ui.StaticText.InspectorParams	_MapUnlockRank;
		public global::ui.StaticText.InspectorParams	_MapUnlockRank2;
		public global::ui.TextButton.InspectorParams2	_MapUnlockButton;

		/// <summary>The location's UID, built from its location id.</summary>
		public UID prefabUID { get { return new UID(_LocationID); } }
	}
}
