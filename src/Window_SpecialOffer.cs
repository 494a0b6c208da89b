using System;
using UnityEngine;

/// <summary>
/// Shows a special offer, with the time left when it is the account's current offer. Buying goes
/// through the map's purchase event ("purchaseLocation_locationWindow" buys any in-app item);
/// closing fires "close_specialOfferWindow".
/// </summary>
public class Window_SpecialOffer : ui.Screen
{
	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Title;
	public ui.StaticText.InspectorParams	_Time;
	public ui.TextButton.InspectorParams2	_ButtonBuy;
	public ui.TextButton.InspectorParams2	_ButtonClose;

	private ui.Layer m_layer = null;

	public void Init(SpecialOfferShopItem offer, CreateLayer createLayer, DestroyLayer destroyLayer)
	{
		base.Init(createLayer, destroyLayer, offer);

		m_layer = createLayer("specialOffer_window", ui.Renderer2D.RenderLayer.Layer2);

		m_layer.CreateImage(_Background);
		m_layer.CreateText(_Title);
		m_layer.CreateButton(_ButtonBuy, new ui.Event("purchaseLocation_locationWindow", offer));
		m_layer.CreateButton(_ButtonClose, new ui.Event("close_specialOfferWindow"));
	}

	public void Init(SpecialOfferShopItem offer, TimeSpan timeLeft, CreateLayer createLayer, DestroyLayer destroyLayer)
	{
		Init(offer, createLayer, destroyLayer);
		ui.StaticText time = m_layer.CreateText(_Time);
		if(time != null)
			time.SetText(string.Format("{0:00}:{1:00}:{2:00}", (int)timeLeft.TotalHours, timeLeft.Minutes, timeLeft.Seconds));
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}
}
