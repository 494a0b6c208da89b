/*
 * Builds the rank screen on its own layer: a background, one of two titles, the current rank
 * number and a continue button. Both continue and the back key go to the map.
 */
using UnityEngine;

/// <summary>
/// Shows the player's rank, after a mission when newRank is set; continue goes to the map.
/// </summary>
public class Screen_Rank : ui.Screen
{
	public class Params
	{
		public bool newRank = false;
	}

	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Title;
	public ui.StaticText.InspectorParams	_NewRankTitle;
	public ui.StaticText.InspectorParams	_RankNumber;
	public ui.TextButton.InspectorParams2	_ButtonContinue;

	private ui.Layer m_layer = null;

	protected override bool OnBackButton()
	{
		m_layer.FireEvent(new ui.Event("screen_map"));
		return true;
	}

	public override void Init(CreateLayer createLayer, DestroyLayer destroyLayer, object param)
	{
		base.Init(createLayer, destroyLayer, param);

		m_layer = createLayer("rank_screen", ui.Renderer2D.RenderLayer.Layer0);

		Params p = param as Params;
		m_layer.CreateImage(_Background);
		// A set newRank picks _NewRankTitle; a missing param or a false newRank picks _Title.
		m_layer.CreateText(p != null && p.newRank ? _NewRankTitle : _Title);
		ui.StaticText number = m_layer.CreateText(_RankNumber);
		// The rank is read once here from the account's mission state and is not refreshed while
		// the screen stays open.
		if(number != null)
			number.SetText(App.account.mission.rank.ToString());
		m_layer.CreateButton(_ButtonContinue, new ui.Event("screen_map"));
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}
}
