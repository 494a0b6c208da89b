/*
 * Runs the menu. It holds one prefab per screen kind, builds the active screen from the right
 * prefab, and routes input to it. Init starts music and shows the first screen. After that the
 * owner calls ManualUpdate each frame, which sends touches to the LayerManager, turns "screen_*"
 * events into screen changes, and passes any other event to the current screen. On a change, the
 * outgoing screen is kept in m_prevScreen until the new one reports displayed, so both exist
 * during a transition. A pending daily bonus or an unshown completed mission can be slotted in
 * before screens that allow it.
 */
using dri;
using System;
using UnityEngine;
using ui;
using Screen = ui.Screen;
using Touch = ui.Touch;
using Event = ui.Event;

public class DR_Menu : MonoBehaviour
{
	public Screen _MainScreen;
    public Screen _MapScreen;
    public Screen _LevelSurvivalScreen;
    public Screen _ShopScreen;
    public Screen _ResultsScreen;
    public Screen _ProgressScreen;
    public Screen _RankScreen;
    public Screen _MissionComplete;
    public Screen _Complete;
    public Screen _OptionsScreen;
    public Screen _CreditsScreen;
	public Screen _StatisticsScreen;
    public Screen _DailyBonusScreen;
    public Screen _PicturePostScreen;
    public Screen _RewardScreen;
    public Screen _SpecialOffer;
    public Screen _SocialScreen;
    public Screen _LevelTournamentScreen;

    private TouchProcessor m_touchProcessor;
    private LayerManager m_layerManager;
    private Screen m_currentScreen;
    /// <summary>
    /// Screen being replaced. It stays alive until m_currentScreen reports displayed, or there is
    /// no current screen, and is then destroyed. At most one old screen is kept.
    /// </summary>
    private Screen m_prevScreen;
    /// <summary>
    /// Kind of the last screen that was actually created. It is left unchanged when a prefab is
    /// missing. ManualUpdate, CheckDailyBonus and DoShowScreen all read it.
    /// </summary>
    private MenuScreen m_screenType = MenuScreen.Main;
    /// <summary>
    /// Request queued by ShowScreen. It starts as None, the enum's first member, which means
    /// nothing is pending.
    /// </summary>
    private MenuScreen m_newScreen;
    private object m_newScreenParams;
    /// <summary>
    /// Set by AuthenticateSocial and cleared on the next ManualUpdate, so App.AuthenticateSocial
    /// runs inside the update loop.
    /// </summary>
    private bool m_authenticateSocial = false;

    /// <summary>
    /// None only marks "no pending request" and has no prefab. ResultsSurvival has no prefab field
    /// of its own and is built from _LevelSurvivalScreen.
    /// </summary>
    public enum MenuScreen
    {
        None,
        Main,
        Map,
        Progress,
        Rank,
        Shop,
        Options,
        Results,
        ResultsSurvival,
        MissionComplete,
        Complete,
        LevelSurvival,
        LevelTournament,
        Credits,
		Statistics,
        DailyBonus,
        PicturePost,
        Reward,
        SpecialOffer,
        Social,
    }

	public AudioClip _Music;

    private void Awake()
    {
        // Both helpers are created here so they exist before Init or ManualUpdate can reach them.
        m_touchProcessor = new TouchProcessor();
        m_layerManager = new LayerManager();
    }

    /// <summary>
    /// Unlike ShowScreen, this shows the screen at once. Music starts only if a clip is assigned.
    /// </summary>
    public void Init(MenuScreen screen, object param)
    {
		if(_Music)
		{
			dr.Sound.PlayMusic(_Music, true, dr.Constants.musicCrossfadeDuration);
		}

        DoShowScreen(screen, param);
    }

    public void AuthenticateSocial()
    {
        m_authenticateSocial = true;
    }

    private void OnDestroy()
    {
        // Both screens are torn down, since a transition may still be in progress, before the
        // layer manager they were given layers from.
        DestroyScreen(m_prevScreen);
        DestroyScreen(m_currentScreen);
        m_layerManager.Destroy();
    }

    public void ManualUpdate()
    {
        m_touchProcessor.ProcessTouches();
        // Energy is refreshed on every screen kind except Main and DailyBonus.
        if (m_screenType != MenuScreen.Main && m_screenType != MenuScreen.DailyBonus)
        {
            App.account.UpdateEnergy();
        }
        
        if(m_authenticateSocial)
        {
            App.AuthenticateSocial();
            m_authenticateSocial = false;
        }

        // Touches go to the layer manager by phase. Its layers turn them into the named events
        // handled below.
        foreach (Touch t in m_touchProcessor.touches)
        {
            switch (t.phase)
            {
                case Touch.Phase.Begin:
                    m_layerManager.OnTouchBegin(t.id, t.x, t.y, t.deltaTime);
                    break;
                case Touch.Phase.Move:
                    m_layerManager.OnTouchMove(t.id, t.x, t.y, t.deltaTime);
                    break;
                case Touch.Phase.End:
                    m_layerManager.OnTouchEnd(t.id, t.x, t.y, t.deltaTime);
                    break;
                case Touch.Phase.Abort:
                    m_layerManager.OnTouchAbort(t.id, t.x, t.y, t.deltaTime);
                    break;
            }
        }

        // The batch is taken and the manager's list cleared before any handler runs.
        Event[] events = m_layerManager.events;
        m_layerManager.ClearEvents();
        foreach (Event ev in events)
        {
            switch (ev.name)
            {
                case "screen_main":
                    DoShowScreen(MenuScreen.Main, ev.param);
                    break;
                case "screen_map":
                    DoShowScreen(MenuScreen.Map, ev.param);
                    break;
                case "screen_levelSurvival":
                    DoShowScreen(MenuScreen.LevelSurvival, ev.param);
                    break;
                case "screen_levelTournament":
                    DoShowScreen(MenuScreen.LevelTournament, ev.param);
                    break;
                case "screen_shop":
                    DoShowScreen(MenuScreen.Shop, ev.param);
                    break;
                case "screen_progress":
                    DoShowScreen(MenuScreen.Progress, ev.param);
                    break;
                case "screen_rank":
                    DoShowScreen(MenuScreen.Rank, ev.param);
                    break;
                case "screen_social":
                    DoShowScreen(MenuScreen.Social, ev.param);
                    break;
                case "screen_options":
                    DoShowScreen(MenuScreen.Options, ev.param);
                    break;
                case "screen_results":
                    DoShowScreen(MenuScreen.Results, ev.param);
                    break;
                case "screen_resultsSurvival":
                    DoShowScreen(MenuScreen.ResultsSurvival, ev.param);
                    break;
                case "screen_complete":
                    DoShowScreen(MenuScreen.Complete, ev.param);
                    break;
                case "screen_missionComplete":
                    DoShowScreen(MenuScreen.MissionComplete, ev.param);
                    break;
                case "screen_credits":
                    DoShowScreen(MenuScreen.Credits, ev.param);
                    break;
				case "screen_statistics":
					DoShowScreen(MenuScreen.Statistics, ev.param);
					break;
                case "screen_picturePost":
                    DoShowScreen(MenuScreen.PicturePost, ev.param);
                    break;
                case "screen_reward":
                    DoShowScreen(MenuScreen.Reward, ev.param);
                    break;
                case "screen_specialOffer":
                    DoShowScreen(MenuScreen.SpecialOffer, ev.param);
                    break;
                // Names with no matching case go to the current screen. With no current screen
                // they are dropped. There is no event name for DailyBonus or None.
                default:
                    if (m_currentScreen)
                    {
                        m_currentScreen.OnEvent(ev);
                    }
                    break;
            }
        }

        // Requests queued with ShowScreen run after events. If an event and a queued request both
        // switch screens in the same frame, the queued one is shown last and wins.
        if(m_newScreen != MenuScreen.None)
        {
            DoShowScreen(m_newScreen, m_newScreenParams);
            m_newScreen = MenuScreen.None;
            m_newScreenParams = null;
        }

        // Runs every frame, so a bonus that becomes available while the menu is open interrupts
        // the current screen if that screen allows it.
        CheckDailyBonus();

        if(m_currentScreen)
        {
            m_currentScreen.ManualUpdate();
        }

        if (m_prevScreen)
        {
            // Delayed destruction of the outgoing screen. A screen whose Init did not make it
            // displayed keeps its predecessor alive until it does.
            if (!m_currentScreen || m_currentScreen.displayed)
            {
                DestroyScreen(m_prevScreen);
            }
        }

        // The layer manager updates last, after any screen swap this frame.
        m_layerManager.ManualUpdate();
    }

    /// <summary>
    /// Interrupts the current screen with DailyBonus when a new bonus exists, the prefab is set and
    /// m_screenType passes CanShowOutOfOrderScreen. The return target recorded in param.menuScreen
    /// is the current kind only for Main, Map, Options and Progress. Any other kind records Map.
    /// For example, a bonus arriving while Shop is open records Map. screenParams is always null
    /// here. Once DailyBonus is current, the CanShowOutOfOrderScreen check stops it from triggering
    /// again.
    /// </summary>
    private void CheckDailyBonus()
    {
        App.account.UpdateDailyBonus();

        if(App.account.newDailyBonus && _DailyBonusScreen && CanShowOutOfOrderScreen(m_screenType))
        {
            Screen_DailyBonus.Params param = new Screen_DailyBonus.Params();
            
            param.menuScreen = m_screenType;
            param.screenParams = null;

            switch(m_screenType)
            {
                case MenuScreen.Main: break;
                case MenuScreen.Map: break;
                case MenuScreen.Options: break;
                case MenuScreen.Progress: break;

                default: param.menuScreen = MenuScreen.Map; break;
            }

            DoShowScreen(MenuScreen.DailyBonus, param);
        }
    }

    /// <summary>
    /// Deferred switch applied in the next ManualUpdate. Only the last call before then counts, and
    /// passing None clears a pending request.
    /// </summary>
    public void ShowScreen(MenuScreen screen, object param)
    {
        m_newScreen = screen;
        m_newScreenParams = param;
    }

    /// <summary>
    /// Swaps the current screen for a new instance of the requested kind. It may first substitute
    /// the daily bonus or mission-complete screen. It hands the new screen its layer callbacks and
    /// params, then disposes of the old one as soon as that is safe.
    /// </summary>
    private void DoShowScreen(MenuScreen screen, object param)
    {
        // Any screen still waiting from an earlier transition is destroyed first, so at most one
        // old screen is ever kept.
        DestroyScreen(m_prevScreen);
        m_prevScreen = m_currentScreen;
        m_currentScreen = null;

        // The daily bonus takes precedence over mission complete. Either one wraps the requested
        // screen and its params, so the substitute screen receives the original target.
        if(CanShowOutOfOrderScreen(screen))
        {
            if (App.account.newDailyBonus && _DailyBonusScreen)
            {
                Screen_DailyBonus.Params daily = new Screen_DailyBonus.Params();
                daily.menuScreen = screen;
                daily.screenParams = param;

                screen = MenuScreen.DailyBonus;
                param = daily;
            }
            else if(App.account.mission.complete && !App.account.mission.missionCompleteShown)
            {
                Screen_MissionComplete.Params mission = new Screen_MissionComplete.Params();
                mission.missionState = App.account.mission;
                mission.menuScreen = screen;
                mission.screenParams = param;

                screen = MenuScreen.MissionComplete;
                param = mission;
            }
        }

        // Records the screen actually being shown, after substitution. This happens even if its
        // prefab turns out to be missing.
        DR_STAT.OnMenuEnter(screen.ToString());

        switch (screen)
        {
            case MenuScreen.Main:
                if (_MainScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_MainScreen);
                }
                break;
            case MenuScreen.Map:
                if (_MapScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_MapScreen);
                }
                break;
            case MenuScreen.LevelSurvival:
                if (_LevelSurvivalScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_LevelSurvivalScreen);
                }
                break;
            case MenuScreen.LevelTournament:
                if (_LevelTournamentScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_LevelTournamentScreen);
                }
                break;
            case MenuScreen.Shop:
                if (_ShopScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_ShopScreen);
                }
                break;
            case MenuScreen.Options:
                if (_OptionsScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_OptionsScreen);
                }
                break;
            case MenuScreen.Results:
                if (_ResultsScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_ResultsScreen);
                }
                break;
            case MenuScreen.ResultsSurvival:
                if (_LevelSurvivalScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_LevelSurvivalScreen);
                }
                break;
            case MenuScreen.Progress:
                if (_ProgressScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_ProgressScreen);
                }
                break;
            case MenuScreen.Rank:
                if (_RankScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_RankScreen);
                }
                break;
            case MenuScreen.Social:
                if (_SocialScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_SocialScreen);
                }
                break;
            case MenuScreen.Complete:
                if (_Complete)
                {
                    m_currentScreen = Instantiate<Screen>(_Complete);
                }
                break;
            case MenuScreen.MissionComplete:
                if (_MissionComplete)
                {
                    m_currentScreen = Instantiate<Screen>(_MissionComplete);
                }
                break;
            case MenuScreen.Credits:
                if (_CreditsScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_CreditsScreen);
                }
                break;
			case MenuScreen.Statistics:
				if(_StatisticsScreen)
				{
					m_currentScreen = Instantiate<Screen>(_StatisticsScreen);
				}
				break;
            case MenuScreen.DailyBonus:
                if (_DailyBonusScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_DailyBonusScreen);
                }
                break;
            case MenuScreen.PicturePost:
                if (_PicturePostScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_PicturePostScreen);
                }
                break;
            case MenuScreen.Reward:
                if (_RewardScreen)
                {
                    m_currentScreen = Instantiate<Screen>(_RewardScreen);
                }
                break;
            case MenuScreen.SpecialOffer:
                if (_SpecialOffer)
                {
                    m_currentScreen = Instantiate<Screen>(_SpecialOffer);
                }
                break;
        }

        // No prefab for the screen: the old one stays current.
        if (!m_currentScreen)
        {
            // m_screenType is not updated, and the screen destroyed at the start of this method
            // stays gone.
            m_currentScreen = m_prevScreen;
            m_prevScreen = null;
            return;
        }

        // Re-showing the same kind destroys the old instance at once instead of waiting for the
        // new one to be displayed.
        if (m_screenType == screen)
        {
            DestroyScreen(m_prevScreen);
        }

		// m_screenType still holds the outgoing kind here, so music restarts whenever the menu
		// leaves Reward.
		if(m_screenType == MenuScreen.Reward)
		{
			dr.Sound.PlayMusic(_Music, true, dr.Constants.musicCrossfadeDuration);
		}

        m_screenType = screen;
        // The screen gets CreateLayer and DestroyLayer, so its layers live in this menu's
        // LayerManager and receive its touches.
        m_currentScreen.Init(CreateLayer, DestroyLayer, param);
        // If the new screen is displayed right after Init, the old one goes now. Otherwise
        // ManualUpdate removes it later.
        if(m_currentScreen.displayed)
        {
            DestroyScreen(m_prevScreen);
        }
    }

    /// <summary>
    /// Returns false for screens that must not be swapped for, or interrupted by, the daily bonus
    /// or mission-complete screen: those two screens themselves (which prevents loops), plus
    /// Results, ResultsSurvival, Complete, PicturePost and Reward. It checks a requested screen in
    /// DoShowScreen and the current screen in CheckDailyBonus.
    /// </summary>
    private bool CanShowOutOfOrderScreen(MenuScreen screen)
    {
        switch(screen)
        {
            case MenuScreen.DailyBonus: return false;
            case MenuScreen.Complete: return false;
            case MenuScreen.MissionComplete: return false;
            case MenuScreen.Results: return false;
            case MenuScreen.ResultsSurvival: return false;
            case MenuScreen.PicturePost: return false;
            case MenuScreen.Reward: return false;
            default: return true;
        }
    }

    private Layer CreateLayer(string name, ui.Renderer2D.RenderLayer renderLayer)
    {
        return m_layerManager.CreateLayer(name, renderLayer);
    }

    private void DestroyLayer(string name)
    {
        m_layerManager.DestroyLayer(name);
    }

    /// <summary>
    /// Accepts null or already-destroyed screens through Unity's object truth test. ManualDestroy
    /// runs before DestroyImmediate, so the game object is removed within the same frame.
    /// </summary>
    private void DestroyScreen(ui.Screen screen)
    {
        if (!screen)
        {
            return;
        }

        screen.ManualDestroy();
        DestroyImmediate(screen.gameObject);
    }
}
