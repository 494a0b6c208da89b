using UnityEngine;

/// <summary>
/// A button that fires its event, with the reward it pays when there is one.
/// </summary>
public class Widget_RewardButton : MonoBehaviour
{
	public ui.TextButton.InspectorParams2	_Button;
	public ui.StaticText.InspectorParams	_Reward;

	public void Init(ui.Event e, int reward, ui.InspectorPos pos, Rect parent, ui.Layer layer)
	{
		_Button._Position = pos;
		ui.TextButton button = layer.CreateButton(_Button, e, parent);
		if(reward <= 0 || button == null)
			return;

		ui.StaticText text = layer.CreateText(_Reward, button.rect);
		if(text != null)
			text.SetText("+" + reward);
	}
}
