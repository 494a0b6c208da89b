using UnityEngine;
using dr;

namespace ui
{
/// <summary>
/// Base of the menu screens and of the windows they open. A screen owns at most one dialog, one
/// wait window and one custom window, each on its own layer made through the menu's CreateLayer.
/// Their buttons fire events that reach OnEvent through the menu.
/// </summary>
public class Screen : MonoBehaviour
{
	public delegate Layer CreateLayer(string name, Renderer2D.RenderLayer renderLayer);
	public delegate void DestroyLayer(string name);

	#region inspector
	/// <summary>Shared by the dialogs, the wait window and the windows of this class.</summary>
	public Image.InspectorParams2		_DialogBackground;
	public StaticText.InspectorParams	_DialogText1;
	public StaticText.InspectorParams	_DialogText2;
	public TextButton.InspectorParams2	_DialogButtonOk;
	public TextButton.InspectorParams2	_DialogButtonYes;
	public TextButton.InspectorParams2	_DialogButtonNo;
	#endregion

	protected CreateLayer	m_createLayer = null;
	protected DestroyLayer	m_destroyLayer = null;
	protected dr.Facebook.ActionStatus m_facebookStatus = null;

	private bool	m_displayed = false;
	private bool	m_showAds = false;

	private Layer	m_dialogLayer = null;
	private Layer	m_waitLayer = null;
	private float	m_waitTime = 0.0f;
	private Layer	m_windowLayer = null;
	private Screen	m_customWindow = null;

	private string	m_watchReward = null;
	private string	m_watchRewardType = null;
	private string	m_watchCloseEvent = null;
	private bool	m_watching = false;
	private Event	m_inviteCloseEvent = null;

	// Events fired by the buttons of this class and handled in OnEvent.
	const string c_closeDialog = "closeDialog_screen";
	const string c_closeWindow = "closeWindow_screen";
	const string c_rateUs = "rateUs_screen";
	const string c_watchVideo = "watchVideo_screen";
	const string c_invite = "invite_screen";

	#region properties
	/// <summary>Set by Init; the menu drops the previous screen once the new one is displayed.</summary>
	public bool displayed { get { return m_displayed; } }
	public bool dialogPresent { get { return m_dialogLayer != null; } }
	public bool customWindowPresent { get { return m_customWindow || m_windowLayer != null; } }
	/// <summary>Seconds since the wait window opened.</summary>
	public float waitTime { get { return m_waitTime; } }
	/// <summary>True from Init until DropShowAds: the screen may still show a due ad.</summary>
	public bool showAds { get { return m_showAds; } }
	#endregion

	#region screen
	public virtual void Init(CreateLayer createLayer, DestroyLayer destroyLayer, object param)
	{
		m_createLayer = createLayer;
		m_destroyLayer = destroyLayer;
		m_displayed = true;
		m_showAds = true;
	}

	public virtual void ManualDestroy()
	{
		DestroyCustomWindow();
		DestroyDialog();
		DestroyWaitWindow();
	}

	/// <summary>
	/// The back key goes to OnBackButton only while no dialog, wait window or custom window is open.
	/// </summary>
	public virtual void ManualUpdate()
	{
		if(m_waitLayer != null)
			m_waitTime += App.waitDeltaTime;

		if(m_customWindow)
			m_customWindow.ManualUpdate();

		if(m_watching)
			CheckWatchedVideo();

		if(App.backButtonPressed && !dialogPresent && !customWindowPresent && m_waitLayer == null)
			OnBackButton();
	}

	/// <summary>
	/// Handles the buttons of this class; anything else goes on to the custom window.
	/// </summary>
	public virtual void OnEvent(Event e)
	{
		switch(e.name)
		{
			case c_closeDialog:
				DestroyDialog();
				break;
			case c_closeWindow:
				DestroyCustomWindow();
				break;
			case c_rateUs:
				DestroyCustomWindow();
				Url.Open(Constants.rateUsURL);
				break;
			case c_watchVideo:
				if(!m_watching)
					m_watching = pellavel.ads.AdManager.ShowRewardedVideo(m_watchReward);
				break;
			case c_invite:
				if(dr.Facebook.connected)
					dr.Facebook.InviteFriends();
				else
					Url.Open(Constants.inviteFriends_emailURL);
				RewardManager.inviteState = RewardManager.RewardState.Given;
				if(m_inviteCloseEvent != null)
					OnEvent(m_inviteCloseEvent);
				break;
			default:
				if(m_customWindow)
					m_customWindow.OnEvent(e);
				break;
		}
	}

	/// <summary>
	/// Called on the back key; true when handled.
	/// </summary>
	protected virtual bool OnBackButton()
	{
		return false;
	}
	#endregion

	#region dialogs
	public void CreateOkDialog(string text1, string text2)
	{
		CreateOkDialog(text1, text2, null);
	}

	/// <summary>
	/// The ok button fires okEvent, whose handler closes the dialog; without one it just closes.
	/// </summary>
	public void CreateOkDialog(string text1, string text2, Event okEvent)
	{
		if(!CreateDialogLayer(text1, text2))
			return;

		m_dialogLayer.CreateButton(_DialogButtonOk, okEvent != null ? okEvent : new Event(c_closeDialog));
	}

	public void CreateYesNoDialog(string text1, string text2, Event yesEvent, Event noEvent)
	{
		if(!CreateDialogLayer(text1, text2))
			return;

		m_dialogLayer.CreateButton(_DialogButtonYes, yesEvent);
		m_dialogLayer.CreateButton(_DialogButtonNo, noEvent);
	}

	/// <summary>Tells of a one-time reward of RewardManager, which pays Money(1000, 0).</summary>
	public void CreateRewardCashDialog(Event okEvent)
	{
		CreateOkDialog("You got a reward!", "+1000 cash", okEvent);
	}

	public void CreateRewardCoinsDialog(Event okEvent)
	{
		CreateOkDialog("You got a reward!", "Coins added", okEvent);
	}

	public void CreateInAppDisabledDialog()
	{
		CreateOkDialog("In-app purchases are not available", "Check your store settings");
	}

	public void DestroyDialog()
	{
		DestroyOwnLayer(ref m_dialogLayer);
	}

	/// <summary>
	/// Restarts waitTime; the screen polls what it waits for and calls DestroyWaitWindow.
	/// </summary>
	public void CreateWaitWindow()
	{
		DestroyOwnLayer(ref m_waitLayer);
		m_waitTime = 0.0f;
		m_waitLayer = CreateOwnLayer("wait", _DialogBackground, "Please wait...", string.Empty);
	}

	protected virtual void DestroyWaitWindow()
	{
		DestroyOwnLayer(ref m_waitLayer);
	}
	#endregion

	#region windows
	/// <summary>
	/// Makes window the custom window: it gets ManualUpdate, the events this screen does not handle,
	/// and ManualDestroy from DestroyCustomWindow.
	/// </summary>
	public void SetCustomWindow(Screen window)
	{
		DestroyCustomWindow();
		m_customWindow = window;
	}

	public void DestroyCustomWindow()
	{
		if(m_customWindow)
		{
			m_customWindow.ManualDestroy();
			Destroy(m_customWindow.gameObject);
		}
		m_customWindow = null;

		DestroyOwnLayer(ref m_windowLayer);
		m_watchReward = null;
		m_watching = false;
		m_inviteCloseEvent = null;
	}

	public void CreateRateUsWindow()
	{
		if(CreateWindowLayer("Do you like the game?", "Please rate us!"))
		{
			m_windowLayer.CreateButton(_DialogButtonYes, new Event(c_rateUs));
			m_windowLayer.CreateButton(_DialogButtonNo, new Event("close_rateUsWindow"));
		}
	}

	public void CreateEnergyChargeWindow()
	{
		if(CreateWindowLayer("Out of energy", "Energy recharges over time"))
			m_windowLayer.CreateButton(_DialogButtonOk, new Event("close_chargeEnergyWindow"));
	}

	/// <summary>Offers the shop when the player keeps dying with the given weapon and suit.</summary>
	public void CreateBuyOrDieWindow(ShopItemBase weapon, ShopItemBase suit)
	{
		if(CreateWindowLayer("Zombies are too strong?", "Get better gear in the shop"))
		{
			m_windowLayer.CreateButton(_DialogButtonYes, new Event("screen_shop"));
			m_windowLayer.CreateButton(_DialogButtonNo, new Event("close_buyOrDieWindow"));
		}
	}

	public void CreateBuyOrUpgradeWindow()
	{
		if(CreateWindowLayer("Buy or upgrade your weapon", "to go further"))
		{
			m_windowLayer.CreateButton(_DialogButtonYes, new Event("screen_shop"));
			m_windowLayer.CreateButton(_DialogButtonNo, new Event("close_buyOrUpgradeWindow"));
		}
	}

	/// <summary>
	/// Watch shows the rewarded video of reward; once it is watched the reward is paid and
	/// closeEventName fires with true. Closing fires it with false.
	/// </summary>
	public void CreateWatchForRewardWindow(string reward, string rewardType, string closeEventName)
	{
		if(reward == null || !CreateWindowLayer("Watch a video", "and get free " + rewardType))
			return;

		m_watchReward = reward;
		m_watchRewardType = rewardType;
		m_watchCloseEvent = closeEventName;
		m_windowLayer.CreateButton(_DialogButtonYes, new Event(c_watchVideo));
		m_windowLayer.CreateButton(_DialogButtonNo, new Event(closeEventName, false));
	}

	/// <summary>
	/// Invite sends the social network's invite, or opens the e-mail invite while not logged in, pays the
	/// invite reward and fires closeEvent, as does closing.
	/// </summary>
	public void CreateInviteFriendsWindow(Event closeEvent)
	{
		if(!CreateWindowLayer("Invite your friends", "and get a reward"))
			return;

		m_inviteCloseEvent = closeEvent;
		m_windowLayer.CreateButton(_DialogButtonYes, new Event(c_invite));
		m_windowLayer.CreateButton(_DialogButtonNo, closeEvent);
	}

	/// <summary>
	/// Once, for a player who turns by tapping: tells how turning works. True when shown.
	/// </summary>
	public bool CheckedCreateTapToTurnInfoWindow()
	{
		PlayerPreferences.Prefs prefs = App.prefs.GetPrefs("menu");
		if(App.account.settings.swipeToTurn || !App.account.settings.tutorialShown || prefs.GetBool("tapToTurnInfoShown"))
			return false;

		if(!CreateWindowLayer("Tap the left or right side", "of the screen to turn"))
			return false;

		m_windowLayer.CreateButton(_DialogButtonOk, new Event(c_closeWindow));
		prefs.SetBool(true, "tapToTurnInfoShown");
		App.prefs.Save();
		return true;
	}
	#endregion

	#region checks
	/// <summary>
	/// A mission completed while in the menu breaks in with its screen, which then leads on to the
	/// map. True when it does.
	/// </summary>
	public bool CheckAndShowBreakingScreenAndWindows()
	{
		MissionState mission = App.account.mission;
		if(mission == null || !mission.complete || mission.missionCompleteShown)
			return false;

		Screen_MissionComplete.Params p = new Screen_MissionComplete.Params();
		p.missionState = mission;
		p.menuScreen = DR_Menu.MenuScreen.Map;
		App.LoadMainMenu(DR_Menu.MenuScreen.MissionComplete, p);
		return true;
	}

	/// <summary>
	/// Nothing to report: the account keeps no weapon upgrades in progress.
	/// </summary>
	public void CheckFinishedWeaponUpgrade()
	{
	}

	public void DropShowAds()
	{
		m_showAds = false;
	}

	/// <summary>
	/// Polls m_facebookStatus after a login: true once it has finished. Success sends loggedEvent
	/// to OnEvent once the player's name and picture are in (or the wait is over); an error or a
	/// login that takes too long opens an ok dialog.
	/// </summary>
	public bool ProcessFacebookLogin(Event loggedEvent)
	{
		if(m_facebookStatus == null)
			return true;

		switch(m_facebookStatus.status)
		{
			case dr.Facebook.ActionStatus.Status.Processing:
				if(waitTime < Constants.waitLoginTime)
					return false;
				CreateOkDialog("Login timeout expired", "Check your internet connection");
				break;
			case dr.Facebook.ActionStatus.Status.Done:
				if(!(dr.Facebook.hasPlayer && dr.Facebook.player.gotPicture) && waitTime < Constants.waitLoginTime)
					return false;
				OnEvent(loggedEvent);
				break;
			case dr.Facebook.ActionStatus.Status.Error:
				CreateOkDialog("Facebook login failed", m_facebookStatus.errorMessage);
				break;
		}

		m_facebookStatus = null;
		return true;
	}

	public void OpenjalroDexFacebookPage()
	{
		Url.Open(Constants.galreNex_FacebookWebUrl);
	}
	#endregion

	#region building
	public T InstantiateGui<T>(T prefab) where T : MonoBehaviour
	{
		if(!prefab)
			return null;

		T gui = Instantiate<T>(prefab);
		gui.transform.parent = transform;
		return gui;
	}

	public void CreateImageGroups(UI_ImageGroup[] groups, Layer layer)
	{
		if(groups == null || layer == null)
			return;

		foreach(UI_ImageGroup group in groups)
		{
			if(group._Images == null)
				continue;
			foreach(Image.InspectorParams2 image in group._Images)
				layer.CreateImage(image);
		}
	}

	public void CreateTexts(StaticText.InspectorParams[] texts, Layer layer)
	{
		if(texts == null || layer == null)
			return;

		foreach(StaticText.InspectorParams text in texts)
			layer.CreateText(text);
	}

	/// <summary>Destroys layer through the menu and clears the reference.</summary>
	protected void DestroyOwnLayer(ref Layer layer)
	{
		if(layer != null)
			m_destroyLayer(layer.name);
		layer = null;
	}
	#endregion

	#region private
	/// <summary>Pays the watched video's reward and closes its window with true.</summary>
	private void CheckWatchedVideo()
	{
		int views = pellavel.ads.AdManager.GetVideoReward(m_watchReward);
		if(views <= 0)
		{
			// A video closed before its end leaves the window open for another try.
			if(!pellavel.ads.AdManager.onVideo)
				m_watching = false;
			return;
		}

		int amount = views * pellavel.ads.AdManager.GetVideoRewardAmount(m_watchReward);
		pellavel.ads.AdManager.DropVideoReward(m_watchReward);
		App.account.AddMoney(m_watchRewardType == "coins" ? new Money(0, amount) : new Money(amount, 0));
		App.account.Save();
		m_watching = false;
		OnEvent(new Event(m_watchCloseEvent, true));
	}

	private bool CreateDialogLayer(string text1, string text2)
	{
		DestroyDialog();
		m_dialogLayer = CreateOwnLayer("dialog", _DialogBackground, text1, text2);
		return m_dialogLayer != null;
	}

	private bool CreateWindowLayer(string text1, string text2)
	{
		DestroyCustomWindow();
		m_windowLayer = CreateOwnLayer("window", _DialogBackground, text1, text2);
		return m_windowLayer != null;
	}

	/// <summary>Layer names carry the instance id, so a screen and the shop inside it do not clash.</summary>
	private Layer CreateOwnLayer(string name, Image.InspectorParams2 background, string text1, string text2)
	{
		if(m_createLayer == null)
			return null;

		Layer layer = m_createLayer(name + "_" + GetInstanceID(), Renderer2D.RenderLayer.Layer2);
		if(layer == null)
			return null;

		layer.CreateImage(background);
		StaticText text = layer.CreateText(_DialogText1);
		if(text != null)
			text.SetText(text1);
		text = layer.CreateText(_DialogText2);
		if(text != null)
			text.SetText(text2);
		return layer;
	}
	#endregion
}
}
