using UnityEngine;

/// <summary>
/// A count on a badge image.
/// </summary>
public class Widget_Badge : MonoBehaviour
{
	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Count;

	/// <summary>The badge goes at pos inside parent, the count inside the badge.</summary>
	public void Init(int count, ui.InspectorPos pos, Rect parent, ui.Layer layer)
	{
		_Background._Position = pos;
		ui.Image background = layer.CreateImage(_Background, parent);
		ui.StaticText text = layer.CreateText(_Count, background != null ? background.rect : parent);
		if(text != null)
			text.SetText(count.ToString());
	}
}
