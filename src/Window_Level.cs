/*
 * Builds the level window on Layer2 with a background, title, play and close buttons. OnEvent
 * starts the stored level on play and hands every other event, including the close event, to the
 * base screen.
 */
using UnityEngine;

/// <summary>
/// The map's level window: play starts the level, close fires "close_level_window" with the level.
/// </summary>
public class Window_Level : ui.Screen
{
	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Title;
	public ui.TextButton.InspectorParams2	_ButtonPlay;
	public ui.TextButton.InspectorParams2	_ButtonClose;

	private LevelDesc	m_level = null;
	private ui.Layer	m_layer = null;

	public void Init(CreateLayer createLayer, DestroyLayer destroyLayer, LevelDesc level)
	{
		// Takes the level directly instead of an object param, and passes it on as the base param.
		base.Init(createLayer, destroyLayer, level);

		m_level = level;
		m_layer = createLayer("level_window", ui.Renderer2D.RenderLayer.Layer2);

		m_layer.CreateImage(_Background);
		ui.StaticText title = m_layer.CreateText(_Title);
		// level must not be null, since its ID is read here without a check.
		if(title != null)
			title.SetText(level._LevelID);
		m_layer.CreateButton(_ButtonPlay, new ui.Event("play_levelWindow"));
		m_layer.CreateButton(_ButtonClose, new ui.Event("close_level_window", level));
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}

	public override void OnEvent(ui.Event e)
	{
		if(e.name == "play_levelWindow")
			App.StartGameLevel(m_level);
		else
			base.OnEvent(e);
	}
}
