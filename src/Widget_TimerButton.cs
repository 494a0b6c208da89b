/*
 * Makes a button at pos and a countdown set to timeLeft. The countdown is placed within the
 * button's rect, or within the parent's when no button is made.
 */
using System;
using UnityEngine;

/// <summary>
/// A button that fires its event, with a countdown under it.
/// </summary>
public class Widget_TimerButton : ui.Widget
{
	public ui.TextButton.InspectorParams2	_Button;
	public ui.TimeControl.InspectorParams	_Timer;

	private ui.TimeControl m_timer = null;

	public void Init(TimeSpan timeLeft, ui.Event e, ui.InspectorPos pos, Rect parent, ui.Layer layer)
	{
		_Button._Position = pos;
		ui.TextButton button = layer.CreateButton(_Button, e, parent);
		m_timer = layer.CreateTimeControl(_Timer, button != null ? button.rect : parent);
		if(m_timer != null)
			m_timer.SetTime(timeLeft);
	}

	public void HideTimer()
	{
		if(m_timer != null)
			m_timer.visible = false;
	}

	/// <summary>
	/// The countdown only advances when the owner calls ManualUpdate; HideTimer makes it invisible
	/// but does not remove it.
	/// </summary>
	public override void ManualUpdate()
	{
		if(m_timer != null)
			m_timer.ManualUpdate();
	}
}
