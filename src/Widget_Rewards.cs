/*
 * Draws a reward card: a background at pos inside parent, with the reward's cash and coins as
 * texts inside it, or inside parent when no background is made.
 */
using UnityEngine;

/// <summary>
/// The money a reward pays.
/// </summary>
public class Widget_Rewards : MonoBehaviour
{
	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Cash;
	public ui.StaticText.InspectorParams	_Coins;

	public void Init(dr.Reward reward, ui.InspectorPos pos, Rect parent, ui.Layer layer)
	{
		_Background._Position = pos;
		ui.Image background = layer.CreateImage(_Background, parent);
		Rect rect = background != null ? background.rect : parent;

		ui.StaticText text = layer.CreateText(_Cash, rect);
		// Amounts get a plus sign, e.g. 50 cash reads +50.
		if(text != null)
			text.SetText("+" + reward.money.cash);
		text = layer.CreateText(_Coins, rect);
		if(text != null)
			text.SetText("+" + reward.money.coins);
	}
}
