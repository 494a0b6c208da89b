using UnityEngine;

/// <summary>
/// The shop. Opened by the map with Params it sits on top of the map and closes with "close_shop";
/// opened as a menu screen it goes back to the map.
/// </summary>
public class Screen_Shop : ui.Screen
{
	public class Params
	{
		public bool onlyBank = false;
	}

	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Title;
	public ui.TextButton.InspectorParams2	_ButtonClose;

	private ui.Layer	m_layer = null;
	private ui.Event	m_closeEvent = null;

	protected override bool OnBackButton()
	{
		m_layer.FireEvent(m_closeEvent);
		return true;
	}

	public override void Init(CreateLayer createLayer, DestroyLayer destroyLayer, object param)
	{
		base.Init(createLayer, destroyLayer, param);

		m_closeEvent = new ui.Event(param is Params ? "close_shop" : "screen_map");
		m_layer = createLayer("shop_screen", ui.Renderer2D.RenderLayer.Layer1);

		m_layer.CreateImage(_Background);
		m_layer.CreateText(_Title);
		m_layer.CreateButton(_ButtonClose, m_closeEvent);
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}
}
