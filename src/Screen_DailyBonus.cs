using UnityEngine;

/// <summary>
/// Shown when a daily bonus is due. Take pays it and goes on to the screen it interrupted.
/// </summary>
public class Screen_DailyBonus : ui.Screen
{
	public class Params
	{
		public DR_Menu.MenuScreen menuScreen = DR_Menu.MenuScreen.Map;
		public object screenParams = null;
	}

	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Title;
	public ui.TextButton.InspectorParams2	_ButtonTake;

	private Params		m_params = null;
	private ui.Layer	m_layer = null;

	public override void Init(CreateLayer createLayer, DestroyLayer destroyLayer, object param)
	{
		base.Init(createLayer, destroyLayer, param);

		m_params = param as Params;
		if(m_params == null)
			m_params = new Params();

		m_layer = createLayer("dailyBonus_screen", ui.Renderer2D.RenderLayer.Layer0);

		m_layer.CreateImage(_Background);
		m_layer.CreateText(_Title);
		m_layer.CreateButton(_ButtonTake, new ui.Event("take_dailyBonusScreen"));
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}

	public override void OnEvent(ui.Event e)
	{
		if(e.name != "take_dailyBonusScreen")
		{
			base.OnEvent(e);
			return;
		}

		App.account.TakeDailyBonus();
		m_layer.AddEvent(new ui.Event(ScreenEvent(m_params.menuScreen), m_params.screenParams));
	}

	/// <summary>The menu's event for a screen: Map gives "screen_map", LevelSurvival "screen_levelSurvival".</summary>
	static string ScreenEvent(DR_Menu.MenuScreen screen)
	{
		string name = screen.ToString();
		return "screen_" + char.ToLowerInvariant(name[0]) + name.Substring(1);
	}
}
