using UnityEngine;

/// <summary>
/// The main screen: play, options, the news site and the social page, each of the last two with a
/// badge of its unread count. It shows the app-launch or app-resume interstitial that App loads.
/// </summary>
public class Screen_Main : ui.Screen
{
	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Title;
	public ui.TextButton.InspectorParams2	_ButtonPlay;
	public ui.TextButton.InspectorParams2	_ButtonOptions;
	public ui.TextButton.InspectorParams2	_ButtonNews;
	public ui.TextButton.InspectorParams2	_ButtonFacebook;
	public Widget_Badge						_BadgeWidget;
	public ui.InspectorPos					_NewsBadgePos;
	public ui.InspectorPos					_FacebookBadgePos;

	private ui.Layer m_layer = null;

	public override void Init(CreateLayer createLayer, DestroyLayer destroyLayer, object param)
	{
		base.Init(createLayer, destroyLayer, param);

		m_layer = createLayer("main_screen", ui.Renderer2D.RenderLayer.Layer0);

		m_layer.CreateImage(_Background);
		m_layer.CreateText(_Title);
		m_layer.CreateButton(_ButtonPlay, new ui.Event("screen_map"));
		m_layer.CreateButton(_ButtonOptions, new ui.Event("screen_options"));
		m_layer.CreateButton(_ButtonNews, new ui.Event("news_mainScreen"));
		m_layer.CreateButton(_ButtonFacebook, new ui.Event("facebook_mainScreen"));

		CreateBadge(App.unreadNewsCount, _NewsBadgePos);
		CreateBadge(App.unreadFacebookCount, _FacebookBadgePos);
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}

	public override void ManualUpdate()
	{
		base.ManualUpdate();

		if(showAds && (pellavel.ads.AdManager.ShowAppLaunch() || pellavel.ads.AdManager.ShowAppResume()))
			DropShowAds();
	}

	/// <summary>
	/// News and Facebook open their page and mark it read; the screen is rebuilt without its badge.
	/// </summary>
	public override void OnEvent(ui.Event e)
	{
		switch(e.name)
		{
			case "news_mainScreen":
				dr.Url.Open(dr.Constants.galreNex_NewsSiteUrl);
				App.ResetUnreadNews();
				m_layer.AddEvent(new ui.Event("screen_main"));
				break;
			case "facebook_mainScreen":
				OpenjalroDexFacebookPage();
				App.ResetUnreadFacebook();
				m_layer.AddEvent(new ui.Event("screen_main"));
				break;
			default:
				base.OnEvent(e);
				break;
		}
	}

	private void CreateBadge(int count, ui.InspectorPos pos)
	{
		if(count <= 0)
			return;

		Widget_Badge badge = InstantiateGui<Widget_Badge>(_BadgeWidget);
		if(badge != null)
			badge.Init(count, pos, ui.UI.screenRect, m_layer);
	}
}
