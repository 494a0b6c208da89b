using UnityEngine;
using pellavel.ads;

/// <summary>
/// The intro scene's script ("Intro/Intro"): draws the intro's image until a tap, the back button or its duration ends
/// it, then marks the intro shown and goes on as the game's start would: the tutorial until it is shown, else the menu.
/// </summary>
public class Intro : MonoBehaviour
{
	public DRStyle_Image	_Image;
	/// <summary>Seconds the intro plays when nothing ends it sooner.</summary>
	public float			_Duration = 30f;

	float m_time = 0f;

	void Start()
	{
		ui.Renderer2D renderer = new ui.Renderer2D("Intro", ui.Renderer2D.RenderLayer.Layer0);
		renderer.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _Image.texture, _Image._UV, 0);
		renderer.ManualUpdate();
	}

	void Update()
	{
		m_time += App.realDeltaTime;
		if(m_time >= _Duration || App.backButtonPressed || tapped)
			End();
	}

	/// <summary>A finger left the screen this frame.</summary>
	static bool tapped
	{
		get
		{
			for(int i = 0; i < Input.touchCount; ++i)
				if(Input.GetTouch(i).phase == TouchPhase.Ended)
					return true;
			return false;
		}
	}

	void End()
	{
		enabled = false;

		dr.Account.Settings set = App.account.settings;
		set.introShown = true;
		App.account.settings = set;
		App.account.SaveSettings();

		if(!set.tutorialShown)
		{
			AdManager.LoadTutorialStart();
			App.StartTutorial(false);
		}
		else
			App.LoadMainMenu();
	}
}
