using UnityEngine;

/// <summary>
/// The credits: a title and the studio's site address; back goes to the options.
/// </summary>
public class Screen_Credits : Screen_Info
{
	public ui.StaticText.InspectorParams	_SiteAddress;

	protected override string backEvent { get { return "screen_options"; } }

	protected override void CreateContent(ui.Layer layer)
	{
		ui.StaticText text = layer.CreateText(_SiteAddress);
		if(text != null)
			text.SetText(dr.Constants.galreNex_SiteUrl);
	}
}
