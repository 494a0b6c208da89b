using UnityEngine;

/// <summary>
/// The social screen, opened on a tab; back returns to the map.
/// </summary>
public class Screen_Social : ui.Screen
{
	public enum Tab
	{
		Events,
	}

	public class Params
	{
		public Tab showTab = Tab.Events;
	}

	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Title;
	public ui.TextButton.InspectorParams2	_ButtonBack;

	private ui.Layer m_layer = null;

	protected override bool OnBackButton()
	{
		m_layer.FireEvent(new ui.Event("screen_map"));
		return true;
	}

	public override void Init(CreateLayer createLayer, DestroyLayer destroyLayer, object param)
	{
		base.Init(createLayer, destroyLayer, param);

		m_layer = createLayer("social_screen", ui.Renderer2D.RenderLayer.Layer0);

		m_layer.CreateImage(_Background);
		m_layer.CreateText(_Title);
		m_layer.CreateButton(_ButtonBack, new ui.Event("screen_map"));
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}
}
