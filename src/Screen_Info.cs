using UnityEngine;

/// <summary>
/// A plain screen (social, progress, statistics, credits): a background, a title, what the screen
/// adds and a button that goes back, as does the back key.
/// </summary>
public abstract class Screen_Info : ui.Screen
{
	public ui.Image.InspectorParams2		_Background;
	public ui.StaticText.InspectorParams	_Title;
	public ui.TextButton.InspectorParams2	_ButtonBack;

	private ui.Layer m_layer = null;

	/// <summary>The menu's event the back button fires.</summary>
	protected abstract string backEvent { get; }

	protected override bool OnBackButton()
	{
		m_layer.FireEvent(new ui.Event(backEvent));
		return true;
	}

	public override void Init(CreateLayer createLayer, DestroyLayer destroyLayer, object param)
	{
		base.Init(createLayer, destroyLayer, param);

		m_layer = createLayer(GetType().Name, ui.Renderer2D.RenderLayer.Layer0);

		m_layer.CreateImage(_Background);
		m_layer.CreateText(_Title);
		m_layer.CreateButton(_ButtonBack, new ui.Event(backEvent));
		CreateContent(m_layer);
	}

	public override void ManualDestroy()
	{
		DestroyOwnLayer(ref m_layer);
		base.ManualDestroy();
	}

	/// <summary>Adds what the screen shows to its layer.</summary>
	protected abstract void CreateContent(ui.Layer layer);
}
