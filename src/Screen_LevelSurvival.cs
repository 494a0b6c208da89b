/*
 * Builds the survival level screen on a layer of its own and routes its events. Init reads the
 * level from Params and creates the background, the title, an optional play button and the back
 * button. OnEvent turns the play event into a level start and passes every other event to the base
 * screen. ManualDestroy frees the layer before the base teardown.
 */
using UnityEngine;

/// <summary>
/// A survival level's screen: play starts the level, back returns to the map.
/// </summary>
public class Screen_LevelSurvival : ui.Screen
{
	public class Params
	{
		public LevelDesc level = null;
	}

	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Title;
	public ui.TextButton.InspectorParams2	_ButtonPlay;
	public ui.TextButton.InspectorParams2	_ButtonBack;

	private LevelDesc	m_level = null;
	private ui.Layer	m_layer = null;

	protected override bool OnBackButton()
	{
		m_layer.FireEvent(new ui.Event("screen_map"));
		return true;
	}

	public override void Init(CreateLayer createLayer, DestroyLayer destroyLayer, object param)
	{
		base.Init(createLayer, destroyLayer, param);

		Params p = param as Params;
		// A missing param, or one of another type, leaves m_level null. The title then keeps its
		// inspector text and no play button is made.
		m_level = p != null ? p.level : null;

		m_layer = createLayer("levelSurvival_screen", ui.Renderer2D.RenderLayer.Layer0);

		m_layer.CreateImage(_Background);
		ui.StaticText title = m_layer.CreateText(_Title);
		if(title != null && m_level)
			title.SetText(m_level._LevelID);
		if(m_level)
			m_layer.CreateButton(_ButtonPlay, new ui.Event("play_levelSurvivalScreen"));
		m_layer.CreateButton(_ButtonBack, new ui.Event("screen_map"));
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}

	public override void OnEvent(ui.Event e)
	{
		if(e.name == "play_levelSurvivalScreen")
			App.StartGameLevel(m_level);
		else
			base.OnEvent(e);
	}
}
