using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Posts a picture made of widgets with a message. Back returns to returnScreen with
/// returnScreenParams.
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
	public ui.TextButton.InspectorParams2	_ButtonBack;

	private Params		m_params = null;
	private ui.Layer	m_layer = null;

	protected override bool OnBackButton()
	{
		if(m_layer == null)
			return false;

		m_layer.FireEvent(new ui.Event(m_params.returnScreen, m_params.returnScreenParams));
		return true;
	}

	public override void Init(CreateLayer createLayer, DestroyLayer destroyLayer, object param)
	{
		base.Init(createLayer, destroyLayer, param);

		m_params = param as Params;
		if(m_params == null)
			m_params = new Params();

		m_layer = createLayer("picturePost_screen", ui.Renderer2D.RenderLayer.Layer0);
		if(m_layer == null)
			return;

		m_layer.CreateImage(_Background);
		ui.StaticText message = m_layer.CreateText(_Message);
		if(message != null)
			message.SetText(m_params.message);
		m_layer.CreateButton(_ButtonShare, new ui.Event("share_picturePostScreen"));
		m_layer.CreateButton(_ButtonBack, new ui.Event(m_params.returnScreen, m_params.returnScreenParams));
	}

	public override void ManualDestroy()
	{
		if(m_layer != null)
		{
			m_destroyLayer(m_layer.name);
			m_layer = null;
		}
		base.ManualDestroy();
	}
}
