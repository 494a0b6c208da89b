using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's name and best score per level from the local scores, one row a level; back goes
/// to the options.
/// </summary>
public class Screen_Statistics : Screen_Info
{
	public ui.StaticText.InspectorParams	_PlayerName;
	/// <summary>The first row; each next one goes below the one before.</summary>
	public ui.StaticText.InspectorParams	_Score;

	protected override string backEvent { get { return "screen_options"; } }

	protected override void CreateContent(ui.Layer layer)
	{
		ui.StaticText player = layer.CreateText(_PlayerName);
		if(player != null)
			player.SetText(App.scores.playerName.fullName);

		Rect row = ui.UI.screenRect;
		foreach(KeyValuePair<string, int> score in App.scores.GetTopScores())
		{
			ui.StaticText text = layer.CreateText(_Score, row);
			if(text == null)
				break;
			text.SetText(score.Key + "  " + score.Value);
			row.y += text.rect.height;
		}
	}
}
