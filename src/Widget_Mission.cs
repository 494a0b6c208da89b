/*
 * Draws the mission card: a background placed at pos inside parent, with the rank and level texts
 * laid out inside it.
 */
using UnityEngine;

/// <summary>
/// The completed mission: its rank and level.
/// </summary>
public class Widget_Mission : MonoBehaviour
{
	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Rank;
	public ui.StaticText.InspectorParams	_Level;

	public void Init(dr.MissionState state, ui.InspectorPos pos, Rect parent, ui.Layer layer)
	{
		_Background._Position = pos;
		ui.Image background = layer.CreateImage(_Background, parent);
		// When no background image is made, the texts fall back to the parent rect.
		Rect rect = background != null ? background.rect : parent;

		ui.StaticText text = layer.CreateText(_Rank, rect);
		if(text != null)
			text.SetText("Rank " + state.rank);
		text = layer.CreateText(_Level, rect);
		if(text != null && state.mission)
			text.SetText("Level " + state.mission._LevelID);
	}
}
