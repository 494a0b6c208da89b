using UnityEngine;

public class Screen_MissionComplete
    :
    ui.Screen
{
    public ui.Image.InspectorParams2 _Background;

    public ui.TextButton.InspectorParams2 _ButtonContinue;

    public ui.InspectorPos _RankIconPos;
    public ui.StaticText.InspectorParams _RankNumber;

    public Widget_Mission _MissionWidget;
    public ui.InspectorPos _MissionPos;

    public Widget_Rewards _RewardsWidget;
    public ui.InspectorPos _RewardsPos;

    public Widget_RewardButton _ShareButton;
    public ui.InspectorPos _ShareButtonPos;

    public UI_ImageGroup[] _ImageGroups;

    public ui.StaticText.InspectorParams[] _Texts;

    public Widget_Post_Rank[] _RankPostWidgets;

    public class Params
    {
        public dr.MissionState missionState = null;
        public DR_Menu.MenuScreen menuScreen;

        public object screenParams = null;
    }

    private Params m_params = null;

    private ui.Layer m_layer = null;

    //****************************************************//

    override public void Init(
            ui.Screen.CreateLayer createLayer,
            ui.Screen.DestroyLayer destroyLayer,
            object param
        )
    {
        // Nothing is built unless param is a Params and a layer factory is given. m_params and
        // m_layer then stay null.
        if (param is Params && createLayer != null)
        {
            // The blink gets the energy value from before the refill. The charge to maxEnergy and
            // the save run on every Init with valid Params, whatever the mission state.
            Screen_Map.ShowBlinkCharging(dri.App.account.energy);
            dri.App.account.ChargeEnergy(dri.App.account.maxEnergy);
            dri.App.account.Save();
            base.Init(createLayer, destroyLayer, param);

            //parse params
            m_params = param as Params;

            //create layer
            m_layer = m_createLayer("missionComplete_screen", ui.Renderer2D.RenderLayer.Layer0);
            if (m_layer != null)
            {
                //background
                m_layer.CreateImage(_Background);

                //buttons
                m_layer.CreateButton(_ButtonContinue, new ui.Event("continue"));

                //icon
                if (m_params.missionState != null)
                {
                    dr.MissionState state = m_params.missionState;
                    dr.Mission mission = state.mission;

                    if (mission != null)
                    {
                        //number
                        ui.StaticText number = m_layer.CreateText(_RankNumber);
                        if (number != null)
                        {
                            // The shown rank comes from the state, so it matches the mission in
                            // the widgets below.
                            number.SetText(state.rank.ToString());
                        }

                        //icon
                        if (mission._RankIconBig != null)
                        {
                            m_layer.CreateImage(
                                ui.Image.InspectorParams2.Create(mission._RankIconBig, _RankIconPos));
                        }

                        // achibeveme unlief rank - only from the first run
                        if (dri.App.account.mission.uid == state.uid)
                        {
                            dri.App.account.mission.SetMissionCompleteShown();
                            // The shown flag is set before CompleteMission. The social data is
                            // saved before the account.
                            dri.App.account.CompleteMission();
                            dri.App.social.OnRankReached(m_params.missionState.rank);
                            dri.App.social.Save();
                            dri.App.account.Save();

                            
                            // The rank of the state is passed, not the account's current rank.
                            pellavel.ads.AdManager.SetExperience(state.rank);
                        }
                        

                        //mission widget
                        if (_MissionWidget != null)
                        {
                            Widget_Mission missionWidget = InstantiateGui<Widget_Mission>(_MissionWidget);
                            if (missionWidget != null)
                            {
                                missionWidget.Init(state,
                                    _MissionPos, ui.UI.screenRect, m_layer);
                            }
                        }

                        //rewards
                        if (_RewardsWidget != null)
                        {
                            Widget_Rewards rewardsWidget = InstantiateGui<Widget_Rewards>(_RewardsWidget);
                            if (rewardsWidget != null)
                            {
                                // The reward is wrapped in a new dr.Reward built from the
                                // mission's _Reward.
                                rewardsWidget.Init(new dr.Reward(mission._Reward),
                                    _RewardsPos, ui.UI.screenRect, m_layer);
                            }
                        }

                        //share
                        if (_ShareButton != null)
                        {
                            Widget_RewardButton rewardGui = InstantiateGui<Widget_RewardButton>(_ShareButton);
                            if (rewardGui != null)
                            {
                                rewardGui.Init(new ui.Event("share_missionCompleteScreen"), 0,
                                    _ShareButtonPos, ui.UI.screenRect, m_layer);
                            }
                        }

                        //image groups
                        CreateImageGroups(_ImageGroups, m_layer);

                        //texts
                        CreateTexts(_Texts, m_layer);

                        //play sound
                        dr.Sound.PlaySound(_Sound);
                    }
                }
            }
        }
    }

    override public void ManualDestroy()
    {
        //delete layer
        if (m_destroyLayer != null && m_layer != null)
        {
            // Layers are destroyed by name. Clearing the field makes a second call a no-op.
            m_destroyLayer(m_layer.name);
            m_layer = null;
        }

        //base
        base.ManualDestroy();
    }

    public UnityEngine.AudioClip _Sound;

    override public void OnEvent(ui.Event e)
    {
        switch (e.name)
        {
            case "continue":
                {
                    Screen_Rank.Params screenParams = new Screen_Rank.Params();
                    // Continue always opens the rank screen flagged as a new rank, whether or not
                    // this run completed the mission.
                    screenParams.newRank = true;
                    m_layer.AddEvent(new ui.Event("screen_rank", screenParams));
                }
                break;

            case "share_missionCompleteScreen":
                {
                    if (m_params != null && m_params.missionState != null)
                    {
                        Screen_PicturePost.Params screenParams = new Screen_PicturePost.Params();
                        screenParams.shareType = Screen_PicturePost.Params.ShareType.IOS;
                        screenParams.message = "Rank " + m_params.missionState.rank + " reached!";
                        screenParams.returnScreen = "screen_missionComplete";
                        // The same Params object is handed on as return params, so the screen can
                        // be rebuilt for the same mission state.
                        screenParams.returnScreenParams = m_params;

                        Widget_Post_Rank.Params postWidgetParams = new Widget_Post_Rank.Params();
                        postWidgetParams.rankIcon = m_params.missionState.mission._RankIconBig;
                        postWidgetParams.rankNumber = m_params.missionState.rank;

                        // Every non-null rank widget shares one postWidgetParams instance. Null
                        // entries are skipped.
                        foreach (Widget_Post_Rank rankWidget in _RankPostWidgets)
                        {
                            if (rankWidget != null)
                            {
                                Screen_PicturePost.Params.WidgetParams widgetParams =
                                    new Screen_PicturePost.Params.WidgetParams();

                                widgetParams.widget = rankWidget;
                                widgetParams.widgetParam = postWidgetParams;

                                screenParams.widgets.Add(widgetParams);
                            }
                        }

                        m_layer.AddEvent(new ui.Event("screen_picturePost", screenParams));
                    }
                }
                break;
            
            //unknown event
            default:
                {
                    // Unhandled events go to the base screen.
                    base.OnEvent(e);
                }
                break;
        }
    }
}
