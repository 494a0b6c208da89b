/*
 * Builds the location window on Layer2 with a background, title, buy button, optional alternative
 * buy button, shop button and close button. OnEvent is not overridden, so the events these buttons
 * fire, each carrying its item, go through base handling.
 */
using UnityEngine;
using dr;

/// <summary>
/// Offers a locked location, and the alternative bundle when there is one. Buying fires
/// "purchaseLocation_locationWindow" with the item, the shop button "open_shop" with the location,
/// closing "closeWindow_locationWindow".
/// </summary>
public class Window_Location : ui.Screen
{
	public class Params
	{
		public ShopItemBase location;
		public ShopItemBase locationAlternative;

		public Params(ShopItemBase location, ShopItemBase alternative)
		{
			this.location = location;
			locationAlternative = alternative;
		}
	}

	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Title;
	public ui.TextButton.InspectorParams2	_ButtonBuy;
	public ui.TextButton.InspectorParams2	_ButtonBuyAlternative;
	public ui.TextButton.InspectorParams2	_ButtonShop;
	public ui.TextButton.InspectorParams2	_ButtonClose;

	private ui.Layer m_layer = null;

	public void Init(ShopItemBase location, ShopItemBase alternative, CreateLayer createLayer, DestroyLayer destroyLayer)
	{
		// The base screen gets no param; the items are used only to build the button events.
		base.Init(createLayer, destroyLayer, null);

		m_layer = createLayer("location_window", ui.Renderer2D.RenderLayer.Layer2);

		m_layer.CreateImage(_Background);
		m_layer.CreateText(_Title);
		m_layer.CreateButton(_ButtonBuy, new ui.Event("purchaseLocation_locationWindow", location));
		// Both buy buttons fire the same event name, and the item each carries tells them apart.
		if(alternative)
			m_layer.CreateButton(_ButtonBuyAlternative, new ui.Event("purchaseLocation_locationWindow", alternative));
		// The shop button carries the main location even when an alternative exists.
		m_layer.CreateButton(_ButtonShop, new ui.Event("open_shop", location));
		m_layer.CreateButton(_ButtonClose, new ui.Event("closeWindow_locationWindow"));
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}
}
