using UnityEngine;

/// <summary>
/// The social screen, opened on a tab; back returns to the map.
/// </summary>
public class Screen_Social : Screen_Info
{
	public enum Tab
	{
		Events,
	}

	public class Params
	{
		public Tab showTab = Tab.Events;
	}

	protected override string backEvent { get { return "screen_map"; } }

	protected override void CreateContent(ui.Layer layer)
	{
	}
}
