/*
 * Shows a message with share and back buttons and carries a share through to its result. Init
 * takes Params, or defaults, and builds one back event that is fired by the back button, the back
 * key and the dialogs after a successful share. A share tap calls Share, which starts the share
 * and opens a wait window. ManualUpdate polls the share processor every frame; the first event it
 * pops ends the share, closes the wait window and picks the dialog. Meanwhile m_sharing keeps
 * further taps from starting a second share.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Posts a picture made of widgets with a message, through the native share or the social network.
/// Back, and the dialog after a share, return to returnScreen with returnScreenParams.
/// </summary>
public class Screen_PicturePost : ui.Screen
{
	public class Params
	{
		public enum ShareType
		{
			IOS,
		}

		public class WidgetParams
		{
			public Widget_Post widget = null;
			public object widgetParam = null;
		}

		public string message = string.Empty;
		public string returnScreen = "screen_map";
		public object returnScreenParams = null;
		public ShareType shareType = ShareType.IOS;
		public List<WidgetParams> widgets = new List<WidgetParams>();
	}

	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Message;
	public ui.TextButton.InspectorParams2	_ButtonShare;
	public ui.TextButton.InspectorParams2	_ButtonShareFacebook;
	public ui.TextButton.InspectorParams2	_ButtonBack;
	public int								_PictureWidth = 512;
	public int								_PictureHeight = 512;

	private Params		m_params = null;
	private ui.Event	m_backEvent = null;
	private ui.Layer	m_layer = null;
	private dr.ShareProcessor m_shareProcessor = new dr.ShareProcessor();
	private bool		m_sharing = false;

	protected override bool OnBackButton()
	{
		m_layer.FireEvent(m_backEvent);
		return true;
	}

	public override void Init(CreateLayer createLayer, DestroyLayer destroyLayer, object param)
	{
		base.Init(createLayer, destroyLayer, param);

		m_params = param as Params;
		// The defaults are an empty message, a return to screen_map with no params, and no
		// widgets.
		if(m_params == null)
			m_params = new Params();
		m_backEvent = new ui.Event(m_params.returnScreen, m_params.returnScreenParams);

		m_layer = createLayer("picturePost_screen", ui.Renderer2D.RenderLayer.Layer0);

		m_layer.CreateImage(_Background);
		ui.StaticText message = m_layer.CreateText(_Message);
		if(message != null)
			message.SetText(m_params.message);
		m_layer.CreateButton(_ButtonShare, new ui.Event("share_picturePostScreen"));
		m_layer.CreateButton(_ButtonShareFacebook, new ui.Event("shareFacebook_picturePostScreen"));
		m_layer.CreateButton(_ButtonBack, m_backEvent);
	}

	public override void OnEvent(ui.Event e)
	{
		switch(e.name)
		{
			case "share_picturePostScreen":
				Share(false);
				break;
			case "shareFacebook_picturePostScreen":
				Share(true);
				break;
			default:
				base.OnEvent(e);
				break;
		}
	}

	/// <summary>
	/// Runs the share and reports its result once it arrives.
	/// </summary>
	public override void ManualUpdate()
	{
		base.ManualUpdate();

		m_shareProcessor.ManualUpdate();
		dr.ShareProcessor.Event e = m_shareProcessor.PopEvent();
		if(e == null)
			return;

		m_sharing = false;
		DestroyWaitWindow();
		switch(e.state)
		{
			case dr.ShareProcessor.State.PostDone:
				// The first successful share pays the cash reward and marks it as given; later
				// ones get a plain OK dialog. Either dialog then returns to returnScreen.
				if(dr.RewardManager.shareState == dr.RewardManager.RewardState.Given)
					CreateOkDialog("Shared!", e.message, m_backEvent);
				else
				{
					dr.RewardManager.shareState = dr.RewardManager.RewardState.Given;
					CreateRewardCashDialog(m_backEvent);
				}
				break;
			// A canceled share only closes the wait window and stays on this screen.
			case dr.ShareProcessor.State.Canceled:
				break;
			default:
				// Failures show the message with no event, so the screen stays open for another
				// try.
				CreateOkDialog("Sharing failed", e.message);
				break;
		}
	}

	/// <summary>
	/// Hands a picture of the post's size with the message to the share.
	/// </summary>
	private void Share(bool socialNetwork)
	{
		if(m_sharing)
			return;

		Texture2D picture = new Texture2D(_PictureWidth, _PictureHeight);
		// The social network call gets the texture itself, so it is not destroyed here. The native
		// share gets the texture as PNG bytes plus the site link, so the texture can be destroyed
		// right after.
		if(socialNetwork)
			m_sharing = m_shareProcessor.FacebookShare(m_params.message, picture);
		else
		{
			m_sharing = m_shareProcessor.ShareImage(m_params.message, picture.EncodeToPNG(), dr.Constants.deadRouteUrl_Site);
			Destroy(picture);
		}
		CreateWaitWindow();
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}
}
