/*
 * Works like the survival screen, but the level comes from the tournament's level object. Init
 * looks up that object's LevelDesc component and builds the background, title, optional play
 * button and back button on its own layer. OnEvent starts that level on play and hands other
 * events to the base screen.
 */
using UnityEngine;

/// <summary>
/// The current tournament's screen: play starts the tournament level, back returns to the map.
/// </summary>
public class Screen_LevelTournament : ui.Screen
{
	public class Params
	{
		public dr.Multiplayer.Tournament tournament = null;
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
		// Each link is tested before GetComponent, so m_level stays null when there is no
		// tournament or it has no level, and the play button is left out.
		if(p != null && p.tournament && p.tournament.level)
			m_level = p.tournament.level.GetComponent<LevelDesc>();

		m_layer = createLayer("levelTournament_screen", ui.Renderer2D.RenderLayer.Layer0);

		m_layer.CreateImage(_Background);
		// The title's text is left as set in the inspector.
		m_layer.CreateText(_Title);
		if(m_level)
			m_layer.CreateButton(_ButtonPlay, new ui.Event("play_levelTournamentScreen"));
		m_layer.CreateButton(_ButtonBack, new ui.Event("screen_map"));
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}

	public override void OnEvent(ui.Event e)
	{
		if(e.name == "play_levelTournamentScreen")
			App.StartGameLevel(m_level);
		else
			base.OnEvent(e);
	}
}
