using System.Collections.Generic;
using dr;
using pellavel;
using ui;

public class Screen_Options
    :
	ui.Screen
{
    private class Params
    {
        public enum Tab
        {
            Social,
            Game
        }

        public Tab tab = Tab.Social;
    }

    public ui.Image.InspectorParams2 _Background;

    //social tab
    public ui.Tab.InspectorParams _TabSocial;
    public ui.Tab.InspectorParams _TabGame;
    public ui.Tab.InspectorParams _TabSound;
    public UI_ImageGroup[] _ImageGroupsSocial;
    public ui.StaticText.InspectorParams[] _TextsSocial;

    //game tab
    public UI_ImageGroup[] _ImageGroupsGame;
    public ui.StaticText.InspectorParams[] _TextsGame;

    //sound tab
    public UI_ImageGroup[] _ImageGroupsSound;
    public ui.StaticText.InspectorParams[] _TextsSound;

    //button-messages
    public ui.TextButton.InspectorParams2 _ButtonLoginFacebook;
    public ui.InspectorRect _PlayerPicture;
    public ui.StaticText.InspectorParams _PlayerName;
    public int _MaxPlayerNameLength;
    public ui.TextButton.InspectorParams2 _ButtonInviteFriends;
    public ui.Image.InspectorParams2 _RewardInvite;
    public ui.TextButton.InspectorParams2 _ButtonShareAndroid;
    public ui.Image.InspectorParams2 _RewardShare;
    public ui.TextButton.InspectorParams2 _ButtonFollowUsFacebook;
    public ui.TextButton.InspectorParams2 _ButtonFollowUsTwitter;
    public ui.Image.InspectorParams2 _RewardFollow;

    //button-sound
    public ui.Slider.InspectorParams _SoundVolume;
    public ui.Slider.InspectorParams _MusicVolume;
    public ui.CheckBox.InspectorParams _SoundCheckbox;
    public ui.CheckBox.InspectorParams _MusicCheckbox;

    //button
    public ui.TextButton.InspectorParams2 _ButtonHome;
    public ui.TextButton.InspectorParams2 _ButtonStats;
    public ui.TextButton.InspectorParams2 _ButtonCredits;
    public ui.TextButton.InspectorParams2 _ButtonIntro;
    public ui.TextButton.InspectorParams2 _ButtonTutorial;
    public ui.TextButton.InspectorParams2 _ButtonResetProgress;
    public ui.TextButton.InspectorParams2 _ButtonRestorePurchases;
    public ui.TextButton.InspectorParams2 _ButtonPrivacy;
    public ui.TextButton.InspectorParams2 _ButtonSupport;
    public ui.CheckBox.InspectorParams _SwipeToTurn;
    
    public ui.TextButton.InspectorParams2 _ButtonMoreGames;
    public Widget_Badge _MoreGamesWidget;
    public ui.InspectorPos _MoreGamesPos;

    public Widget_Post_Image[] _GamePostWidgets;
    public string _GamePostText;

	public UI_ImageGroup[] _ImageGroups;
    public ui.StaticText.InspectorParams[] _Texts;
	
	//debug
	public ui.TextButton.InspectorParams2 _DebugButton_FullReset;
	public ui.TextButton.InspectorParams2 _DebugButton_AddMoney;

    //*****************************************************//
	
    override protected bool OnBackButton()
    {
        if (m_layer != null)
        {
            m_layer.FireEvent(new ui.Event("screen_main"));
            return true;
        }
        return false;
    }
	
    override public void Init(
		CreateLayer createLayer,
		DestroyLayer destroyLayer,
		object param)
    {
        if (createLayer != null)
        {
            pellavel.ads.AdManager.LoadMoreApp(pellavel.ads.AdPlace.Options);

            //base
            base.Init(createLayer, destroyLayer, param);

            //layer
            m_currentTab = -1;
            m_waitFor = WaitFor.None;
            m_layer = m_createLayer("options_screen", Renderer2D.RenderLayer.Layer0);
            if (m_layer != null)
            {
                //background
                m_layer.CreateImage(_Background);

                //tabs
                m_tabs = new List<ui.Tab>(3);
                // The add order fixes tab indices 0 social, 1 game and 2 sound, which ShowSocial,
                // ShowGame, ShowSound and SelectTab rely on.
                m_tabs.Add(m_layer.CreateTab(_TabSocial, new ui.Event("social_tab")));
                m_tabs.Add(m_layer.CreateTab(_TabGame, new ui.Event("game_tab")));
                m_tabs.Add(m_layer.CreateTab(_TabSound, new ui.Event("sound_tab")));

                //button
                m_layer.CreateButton(_ButtonHome, new ui.Event("screen_main"));
                m_layer.CreateButton(_ButtonStats, new ui.Event("screen_statistics"));
                m_layer.CreateButton(_ButtonCredits, new ui.Event("screen_credits"));

                //image groups
                CreateImageGroups(_ImageGroups, m_layer);

                //texts
                CreateTexts(_Texts, m_layer);

                //default tab
                Params prms = param as Params;
                // With no Params, or a tab not listed, the social tab opens. Params.Tab has no
                // sound entry.
                if (prms == null)
                {
                    ShowSocial();
                }
                else
                {
                    switch (prms.tab)
                    {
                        case Params.Tab.Social:
                            ShowSocial();
                            break;

                        case Params.Tab.Game:
                            ShowGame();
                            break;

                        default:
                            ShowSocial();
                        break;
                    }
                }

                //inapp processor
                m_inAppProcessor = new InAppProcessor();
                // Ok dialogs from purchase handling go through CreateOkDialog_, which closes any
                // custom window first.
                m_inAppProcessor.Init(
                    new InAppProcessor.CreateOkDialogDelegate(this.CreateOkDialog_),
                    "closeOkDialog_optionsScreen");
                m_inAppProcessor.SetSilent();

                // A Twitter follow left waiting counts as done when the screen opens, so the
                // reward can be handed out in ManualUpdate.
                if (RewardManager.followTwitterState == RewardManager.RewardState.WaitAction)
                    RewardManager.followTwitterState = RewardManager.RewardState.ActionDone;
            }
        }
    }

    override public void ManualDestroy()
    {
        if (m_destroyLayer != null)
        {
            // The tab layer is destroyed before the main layer. With no destroy delegate both
            // references are kept.
            if (m_tabLayer != null)
            {
                m_destroyLayer(m_tabLayer.name);
                m_tabLayer = null;
            }

            if (m_layer != null)
            {
                m_destroyLayer(m_layer.name);
                m_layer = null;
            }
        }

        base.ManualDestroy();
    }

    override public void OnEvent(ui.Event e)
    {
        switch (e.name)
        {
            //tab
            case "social_tab":
                ShowSocial();
                break;
            case "game_tab":
                ShowGame();
                break;
            case "sound_tab":
                ShowSound();
                break;
			
			//game
			case	"run_intro":
				App.StartIntro(true);
				break;
			case	"run_tutorial":
				App.StartTutorial(true);
				break;
			case	"resetProgress_optionsScreen":
				CreateYesNoDialog("Do you really want",
				                  "to reset game progress?",
				                  new ui.Event("doResetProgress_optionsScreen"),
				                  new ui.Event("destroyDialog_optionsScreen"));
				break;
			case	"doResetProgress_optionsScreen":
				dri.App.account.ResetProgress();
				dri.App.account.Save();

                {
                    // Settings is read, changed and assigned back as a whole, so the change sticks
                    // whether it is a struct or a class. An empty array clears the map levels,
                    // which ResetProgress does not touch here.
                    Account.Settings settings = dri.App.account.settings;
                    settings.map.levels = new UID[] { };
                    dri.App.account.settings = settings;
                }

                // Progress is saved with Save, while this settings change needs SaveSettings.
                dri.App.account.SaveSettings();

                DestroyDialog();
				break;
			case	"privacy_optionsScreen":
				{
					Url.Open(Constants.privacyUrl);
				}
				break;
			case	"support_optionsScreen":
				{
					Url.Open(Constants.supportUrl);
				}
				break;
			case	"swipeToTurn_optionsScreen":
				{
                    // Events whose param is not a bool are ignored. The same holds for the float
                    // volume events below.
                    if(e.param is bool)
                    {
                        bool active = (bool)e.param;

                        Account.Settings settings = dri.App.account.settings;
                        settings.swipeToTurn = active;
                        dri.App.account.settings = settings;

                        dri.App.account.SaveSettings();
                    }
				}
				break;
			case "moreGames_optionsScreen":
				{
                    pellavel.ads.AdManager.ShowMoreApp(pellavel.ads.AdPlace.Options);
					// Clearing the current tab makes ShowGame rebuild the tab after ShowMoreApp,
					// so the button and badge show the new more-apps state.
					m_currentTab = -1;
					ShowGame();
				}
				break;
			
			//sound
			case "switch_sound":
				if(e.param is bool)
				{
					dr.Sound.soundEnabled = (bool)e.param;
					dri.App.account.SaveSettings();
				}
				break;
			case "set_sound_volume":
				if(e.param is float)
				{
					dr.Sound.soundVolume = (float)e.param;
					dri.App.account.SaveSettings();
				}
				break;
			case "switch_music":
				if(e.param is bool)
				{
					dr.Sound.musicEnabled = (bool)e.param;
					dri.App.account.SaveSettings();
				}
				break;
			case "set_music_volume":
				if(e.param is float)
				{
					dr.Sound.musicVolume = (float)e.param;
					dri.App.account.SaveSettings();
				}
				break;

            //open achievements
            case "show_game_center_achievements":
                {
					dri.App.social.ShowAchievementsUI();
                }
                break;

            //open leaderboards
            case "show_game_center_leaderboards":
                {
					dri.App.social.ShowLeaderboardUI();
                }
                break;
			
			//debug
			case "debug_reset_to_initial":
				{
					dri.App.Account_ResetToInitial();

                    App.InApp.ResetProducts();
                    App.InApp.RequestProducts();
					dri.App.account.Save();
				}
				break;
			case "debug_add_money":
				dri.App.account.DBG_AM(new Money(100000, 10000));
				dri.App.account.Save();
				break;
	
			//invite-share-follow
            case "facebookLogin_optionsScreen":
                // The wait window stays up until ManualUpdate sees ProcessFacebookLogin return
                // true.
                Wait(WaitFor.Facebook);
                m_facebookStatus = dr.Facebook.Login();
                break;
            case "facebookFollowUs_optionsScreen":
                OpenjalroDexFacebookPage();
                break;
			case "share_optionsScreen":
            {
                Screen_PicturePost.Params prms = new Screen_PicturePost.Params();
                prms.shareType = Screen_PicturePost.Params.ShareType.IOS;
                prms.message = _GamePostText;

                foreach(Widget_Post_Image postWidget in _GamePostWidgets)
                {
                    if(postWidget != null)
                    {
                        Screen_PicturePost.Params.WidgetParams widgetParams =
                            new Screen_PicturePost.Params.WidgetParams();

                        widgetParams.widget = postWidget;
                        widgetParams.widgetParam = null;

                        prms.widgets.Add(widgetParams);
                    }
                }

                prms.returnScreen = "screen_options";
                // With null return params the options screen opens on the social tab.
                prms.returnScreenParams = null;
                    
				m_layer.AddEvent(new ui.Event("screen_picturePost", prms));
			}
			break;
			case "twitterFollowUs_optionsScreen":
            {
                // The follow is only marked as waiting here. It becomes done on resume or reopen,
                // and the reward is given in ManualUpdate.
                RewardManager.followTwitterState = RewardManager.RewardState.WaitAction;
				Url.Open(Constants.galreNex_TwitterUrl);
			}
			break;
			case "inviteFriends_optionsScreen":
				CreateInviteFriendsWindow(new ui.Event("closeIntiveFriendWindow_optionsScreen"));
				break;
			case "closeIntiveFriendWindow_optionsScreen":
				DestroyCustomWindow();
				// The options screen is reopened so the social tab is rebuilt from the current
				// reward states.
				m_layer.FireEvent(new ui.Event("screen_options"));
				break;
			
			//dialogs
            case "destroyDialog_optionsScreen":
                DestroyDialog();
                break;
            case "closeOkDialog_optionsScreen":
                DestroyDialog();
                break;
			
			//events
			case	"facebookLogged_optionsScreen":
				{
					Params prms = new Params();
					prms.tab = Params.Tab.Social;
					// The screen reopens on the social tab, so the login button gives way to the
					// player picture and name.
					m_layer.AddEvent(new ui.Event("screen_options", prms));
				}
				break;
			
			//unknown event
			default:
				base.OnEvent(e);
				break;
		}
    }
    
	override public void ManualUpdate()
	{
		base.ManualUpdate();
		
		if(m_inAppProcessor != null)
			m_inAppProcessor.ProcessTransactions();
		
		switch(m_waitFor)
		{
			case	WaitFor.Facebook:
				{
					if(ProcessFacebookLogin(
						new ui.Event("facebookLogged_optionsScreen")))
					{
						DestroyWaitWindow();
					}
				}
				break;
			
			default:
				break;
		}
		
        // The Twitter reward is granted only when no custom window or dialog is open, so its
        // dialog never stacks over another. The state moves to Given before the dialog, so it is
        // handed out once.
        if (!customWindowPresent && !dialogPresent &&
            RewardManager.followTwitterState == RewardManager.RewardState.ActionDone)
        {
            RewardManager.followTwitterState = RewardManager.RewardState.Given;
            
            if (RewardManager.followTwitterState == RewardManager.RewardState.Given)
                CreateRewardCashDialog();
        }
		
		// While recreate params are pending, the reopen waits m_recreateFrames updates, and
		// breaking screens are checked only when none are pending.
		if(m_recreateParams != null)
		{
			if(m_recreateFrames > 0)
			{
				m_recreateFrames--;
			}
			else
			{
				m_layer.AddEvent(new ui.Event("screen_options", m_recreateParams));
				m_recreateParams = null;
			}
		}
		else
		{
			CheckAndShowBreakingScreenAndWindows();
		}
	}
	
    private void OnApplicationPause(bool pause)
    {
        if (pause)
            return;
        
        // Only a resume (pause false) promotes a waiting follow to done, since the player comes
        // back from the browser.
        if (RewardManager.followTwitterState == RewardManager.RewardState.WaitAction)
            RewardManager.followTwitterState = RewardManager.RewardState.ActionDone;
    }
    
	private void ShowSocial()
	{
		// Choosing the shown tab again does nothing. Callers reset m_currentTab to -1 to force a
		// rebuild.
		if(m_currentTab == 0)
			return;

		m_currentTab = 0;
		// The highlight changes before the layer rebuild, so it moves even if layer creation
		// fails.
		SelectTab(m_currentTab);
		
		if(!RecreateTabLayer())
			return;

		//image groups
		CreateImageGroups(_ImageGroupsSocial, m_tabLayer);

		//texts
		CreateTexts(_TextsSocial, m_tabLayer);

		//login
		if(!dr.Facebook.connected)
		{
			m_tabLayer.CreateButton(_ButtonLoginFacebook, new ui.Event("facebookLogin_optionsScreen"));
		}
		else
		{
            if(dr.Facebook.hasPlayer)
            {
                UnityEngine.Texture pictureTexture = dr.Facebook.player.picture;
                if(pictureTexture != null)
                {
                    // The whole texture is used as the source rect.
                    m_tabLayer.CreateImage(pictureTexture,
                                           _PlayerPicture,
                                           new UnityEngine.Rect(
                                                0.0f,
                                                0.0f,
                                                pictureTexture.width,
                                                pictureTexture.height),
                                           ui.UI.screenRect);
                }

                // The name is written into the inspector params themselves, so it stays there for
                // later builds.
                _PlayerName._Text = dr.Facebook.player.name.fullName;
                m_tabLayer.CreateText(_PlayerName);
            }
		}
        
		m_tabLayer.CreateButton(_ButtonInviteFriends, new ui.Event("inviteFriends_optionsScreen"));
        
		m_tabLayer.CreateButton(_ButtonShareAndroid, new ui.Event("share_optionsScreen"));
		
		m_tabLayer.CreateButton(_ButtonFollowUsFacebook, new ui.Event("facebookFollowUs_optionsScreen"));
		m_tabLayer.CreateButton(_ButtonFollowUsTwitter, new ui.Event("twitterFollowUs_optionsScreen"));
		
		//rewards
		if(RewardManager.inviteState != RewardManager.RewardState.Given)
			m_tabLayer.CreateImage(_RewardInvite);
		if(RewardManager.shareState != RewardManager.RewardState.Given)
			m_tabLayer.CreateImage(_RewardShare);
        if(RewardManager.followTwitterState != RewardManager.RewardState.Given)
            m_tabLayer.CreateImage(_RewardFollow);
	}
	
	private void ShowGame()
	{
		if(m_currentTab == 1)
			return;
		
		m_currentTab = 1;
		SelectTab(m_currentTab);

		if(!RecreateTabLayer())
			return;

		m_tabLayer.CreateButton(_ButtonIntro, new ui.Event("run_intro"));
		m_tabLayer.CreateButton(_ButtonTutorial, new ui.Event("run_tutorial"));
		m_tabLayer.CreateButton(_ButtonResetProgress, new ui.Event("resetProgress_optionsScreen"));
		
		m_tabLayer.CreateButton(_ButtonPrivacy, new ui.Event("privacy_optionsScreen"));
		m_tabLayer.CreateButton(_ButtonSupport, new ui.Event("support_optionsScreen"));
		
		{
			ui.CheckBox box = m_tabLayer.CreateCheckBox(_SwipeToTurn, new ui.Event("swipeToTurn_optionsScreen"));
			if(box != null)
			{
				box.isChecked = dri.App.account.settings.swipeToTurn;
			}
		}

        if (pellavel.ads.AdManager.moreAppsAvailable)
        {
            m_tabLayer.CreateButton(_ButtonMoreGames, new ui.Event("moreGames_optionsScreen"));
			// The badge is shown when the ad manager allows it at zero or the badge count is
			// positive.
			if(pellavel.ads.AdManager.MoreAppAvailableWhenZero(pellavel.ads.AdPlace.Options) ||
			   pellavel.ads.AdManager.GetMoreAppBadges(pellavel.ads.AdPlace.Options) > 0)
			{
				if (_MoreGamesWidget != null)
				{
					Widget_Badge badgeWidget = InstantiateGui<Widget_Badge>(_MoreGamesWidget);
					if (badgeWidget != null)
					{
						badgeWidget.Init(pellavel.ads.AdManager.GetMoreAppBadges(pellavel.ads.AdPlace.Options),
							_MoreGamesPos, ui.UI.screenRect, m_tabLayer);
					}
				}
			}
        }

		//image groups
		CreateImageGroups(_ImageGroupsGame, m_tabLayer);
		
		//texts
		CreateTexts(_TextsGame, m_tabLayer);
	}

	private void ShowSound()
	{
		if(m_currentTab == 2)
			return;
		
		m_currentTab = 2;
		SelectTab(m_currentTab);
		
		if(!RecreateTabLayer())
			return;
		
		//buttons
		{
			ui.Slider slider = m_tabLayer.CreateSlider(_SoundVolume, new ui.Event("set_sound_volume"));
			if(slider != null)
			{
				slider.value = dr.Sound.soundVolume;
			}
		}
		{
			ui.Slider slider = m_tabLayer.CreateSlider(_MusicVolume, new ui.Event("set_music_volume"));
			if(slider != null)
			{
				slider.value = dr.Sound.musicVolume;
			}
		}
		{
			ui.CheckBox box = m_tabLayer.CreateCheckBox(_SoundCheckbox, new ui.Event("switch_sound"));
			if(box != null)
			{
				box.isChecked = dr.Sound.soundEnabled;
			}
		}
		{
			ui.CheckBox box = m_tabLayer.CreateCheckBox(_MusicCheckbox, new ui.Event("switch_music"));
			if(box != null)
			{
				box.isChecked = dr.Sound.musicEnabled;
			}
		}

		//image groups
		CreateImageGroups(_ImageGroupsSound, m_tabLayer);

        //texts
		CreateTexts(_TextsSound, m_tabLayer);
	}
	
	private bool RecreateTabLayer()
	{
		if(m_createLayer == null)
			return false;
		
		// Layers are destroyed by name and every tab layer uses the same name, so the old one goes
		// before the new one is created.
		if(m_tabLayer != null)
		{
			if(m_destroyLayer != null)
			{
				m_destroyLayer(m_tabLayer.name);
				m_tabLayer = null;
			}
		}
		
		m_tabLayer = m_createLayer("options_screen_tab", Renderer2D.RenderLayer.Layer1);
		// False means no tab layer. The Show methods then add nothing.
		return m_tabLayer != null;
	}
	
	private void SelectTab(int index)
	{
		// Exactly the tab at index is selected. An index of -1 deselects all.
		for(int i = 0; i < m_tabs.Count; ++i)
			m_tabs[i].SetSelected(i == index);
	}
    
	//инапы
	private void CreateOkDialog_(string text1, string text2, ui.Event okEvent)
	{
		DestroyCustomWindow();
		CreateOkDialog(text1, text2, okEvent);
	}
	
    //шаринг
	private void CreateShareOkDialog(string text1, string text2, ui.Event okEvent)
    {
		DestroyWaitWindow();
		CreateOkDialog(text1, text2, okEvent);
	}
	
	//награждалки
	private void CreateRewardCoinsDialog()
    {
		CreateRewardCoinsDialog(new Event("screen_options"));
	}
	
    private void CreateRewardCashDialog()
    {
        CreateRewardCashDialog(new Event("screen_options"));
    }
	
    
	//ожидание операции
    private enum WaitFor
    {
        None,
        Facebook,
		RestorePurchases
    }

	private void Wait(WaitFor waitFor)
    {
        // None is ignored, so no wait window opens without something to poll.
        if (waitFor == WaitFor.None)
            return;

        CreateWaitWindow();
        
		m_waitFor = waitFor;
	}
    
	private bool CheckWaitTime(float time)
    {
		// Once waitTime reaches time, the wait window is swapped for a timeout dialog and true is
		// returned.
		if(waitTime >= time)
        {
			DestroyWaitWindow();
			CreateOkDialog_("Timeout expired", string.Empty, new ui.Event("closeOkDialog_optionsScreen"));
	
			return true;
		}
		
		return false;
	}
	
	override protected void DestroyWaitWindow()
	{
		base.DestroyWaitWindow();
		// Clearing the wait state stops ManualUpdate from polling after the window closes.
		m_waitFor = WaitFor.None;
	}
	

    private WaitFor m_waitFor = WaitFor.None;


    //*****************************************************//
    
	private ui.Layer m_layer = null;
	private ui.Layer m_tabLayer = null;

	private List<ui.Tab> m_tabs = null;
	private int m_currentTab = -1;
	
	private dr.InAppProcessor m_inAppProcessor = null;

	private Params m_recreateParams = null;
	private int m_recreateFrames = 0;
}
