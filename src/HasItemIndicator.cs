using UnityEngine;

/// <summary>
/// The player's energy on a menu layer, with a button that asks for a charge ("chargeEnergy").
/// After a refill the count can blink between the old and the new value.
/// </summary>
public class HasItemIndicator : MonoBehaviour
{
	public ui.Image.InspectorParams2		_Icon;
	public ui.StaticText.InspectorParams	_Energy;
	public ui.TextButton.InspectorParams2	_ButtonCharge;
	public float							_BlinkDuration = 1.5f;
	public float							_BlinkPeriod = 0.25f;

	private ui.StaticText	m_energy = null;
	private int				m_oldEnergy = 0;
	private float			m_blinkTime = 0.0f;

	/// <summary>True while the charge blink is playing.</summary>
	public bool onBlinkCharging { get { return m_blinkTime > 0.0f; } }

	/// <summary>A read-only indicator has no charge button.</summary>
	public void Init(ui.Layer layer, bool readOnly)
	{
		layer.CreateImage(_Icon);
		m_energy = layer.CreateText(_Energy);
		if(!readOnly)
			layer.CreateButton(_ButtonCharge, new ui.Event("chargeEnergy"));
		ManualUpdate();
	}

	public void ShowBlinkChargeAnimation(int oldEnergy)
	{
		m_oldEnergy = oldEnergy;
		m_blinkTime = _BlinkDuration;
	}

	public void ManualUpdate()
	{
		if(m_energy == null)
			return;

		int energy = App.account.energy;
		if(m_blinkTime > 0.0f)
		{
			m_blinkTime -= App.gameDeltaTime;
			// Odd periods show the old value, even ones the new.
			if(m_blinkTime > 0.0f && Mathf.FloorToInt(m_blinkTime / _BlinkPeriod) % 2 == 1)
				energy = m_oldEnergy;
		}
		m_energy.SetText(energy + "/" + App.account.maxEnergy);
	}
}
