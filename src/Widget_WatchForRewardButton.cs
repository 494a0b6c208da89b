using UnityEngine;

/// <summary>
/// The map's button for a rewarded video. The current reward is the first ad zone of
/// "Core/Ads/UnityAds" whose video is ready.
/// </summary>
public class Widget_WatchForRewardButton : ui.Widget
{
	public ui.TextButton.InspectorParams2 _Button;

	private static string m_reward = null;
	private static string m_rewardType = null;

	/// <summary>The ad zone name of the current reward, null when none.</summary>
	public static string reward { get { return m_reward; } }
	/// <summary>The currency the current reward pays.</summary>
	public static string rewardType { get { return m_rewardType; } }

	/// <summary>
	/// True while a rewarded video is available; picks it as the current reward.
	/// </summary>
	public static bool IsAvailable()
	{
		if(m_reward != null && pellavel.ads.AdManager.IsVideoAvailable(m_reward))
			return true;

		ClearCurrentReward();
		AdParams ads = Resources.Load("Core/Ads/UnityAds", typeof(AdParams)) as AdParams;
		if(!ads || ads._Zones == null)
			return false;

		foreach(AdParams.Zone zone in ads._Zones)
		{
			if(pellavel.ads.AdManager.IsVideoAvailable(zone._Name))
			{
				m_reward = zone._Name;
				m_rewardType = pellavel.ads.AdManager.GetVideoRewardCurrencyName(zone._Name);
				return true;
			}
		}
		return false;
	}

	public static void ClearCurrentReward()
	{
		m_reward = null;
		m_rewardType = null;
	}

	public void Init(ui.Event e, ui.InspectorPos pos, Rect parent, ui.Layer layer)
	{
		_Button._Position = pos;
		layer.CreateButton(_Button, e, parent);
	}
}
