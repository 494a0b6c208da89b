using UnityEngine;

/// <summary>
/// The current mission; continue goes back to the map.
/// </summary>
public class Screen_Progress : Screen_Info
{
	public Widget_Mission	_MissionWidget;
	public ui.InspectorPos	_MissionPos;

	protected override string backEvent { get { return "screen_map"; } }

	protected override void CreateContent(ui.Layer layer)
	{
		Widget_Mission missionWidget = InstantiateGui<Widget_Mission>(_MissionWidget);
		if(missionWidget != null)
			missionWidget.Init(App.account.mission, _MissionPos, ui.UI.screenRect, layer);
	}
}
