/*
 * Builds and runs the world-map screen: a scrollable map layer with one icon per playable level,
 * lock overlays for unowned locations, and a fixed UI layer with navigation buttons and timer
 * widgets. Init reads account, tournament and shop state and turns each level's state into a
 * MapLevel icon and, where needed, a queued appear or complete animation. It also restores the
 * saved scroll position and picks at most one popup window to open. ManualUpdate plays those
 * animations in time order, polls in-app transactions and other deferred windows, and hands all
 * updates to the shop screen while it is open. Static request flags let other screens ask for a
 * window before this screen exists, and Init consumes them; ManualDestroy saves the scroll
 * position as a fraction of the scrollable area.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using dr;
using dri;
using ui;

public class Screen_Map : ui.Screen
{
	/// <summary>
	/// Marks what the screen is blocked on. Purchase makes ManualUpdate poll transactions until
	/// they finish or the purchase wait time runs out.
	/// </summary>
	enum WaitFor
	{
		None,
		Purchase,
	}

	/// <summary>
	/// One queued map animation: a NewLevel effect reveals a hidden level icon, and a LevelComplete
	/// effect hides the icon and shows the passed marker. It moves Created -&gt; On when onTime is
	/// reached, then On -&gt; Done once the animation reaches _LevelEffectActionFrame.
	/// </summary>
	class LevelEffect
	{
		public enum State
		{
			Created,
			On,
			Done,
		}

		public enum Type
		{
			LevelComplete,
			NewLevel,
		}

		public Image_Animated effect;
		public MapLevel level;
		public StaticText	battaries;
		public ui.Image		passedIcon;
		public Type type;
		public State state;
		/// <summary>
		/// Seconds after the effect clock starts at which this effect begins, measured against
		/// m_levelEffectTime.
		/// </summary>
		public float onTime;
	}

	/// <summary>
	/// Widgets created in Init, such as the events timer button; ManualUpdate updates each one
	/// every frame.
	/// </summary>
	List<Widget> m_widgets = new List<Widget>();
	HasItemIndicator m_hasItemIndicator = null;

	public TextButton.InspectorParams2	_ButtonHome;
	public TextButton.InspectorParams2	_ButtonProgress;
	public TextButton.InspectorParams2	_ButtonShop;
	public Widget_TimerButton _NotJoinedTourtamentTimerButtonWidget;
	public InspectorPos	_NotJoinedTourtamentTimerButtonWidgetPos;
	public HasItemIndicator _HasItemIndicator;
	public ResourceTexture	_MapTexture;
	public int				_MapTopBorder;
	public int				_MapBottomBorder;
	public Window_Level		_LevelWindow;
	public Window_Location	_LocationWindow;
	public Screen_Shop	_ShopScreen;
	public ui.Image.InspectorParams2	_LevelNewIcon;
	public ui.Image.InspectorParams2	_LevelCompleteIcon;
	public ui.Image.InspectorParams2	_LevelDeathIcon;
	public DRStyle_Image	_BronzeCupImage;
	public DRStyle_Image	_SilverCupImage;
	public DRStyle_Image	_GoldCupImage;
	public InspectorPos		_CupImagePos;
	public ui.Image.InspectorParams2	_LevelPassedIcon;
	public ui.Image.InspectorParams2	_LevelMultiplayerPlace1Icon;
	public ui.Image.InspectorParams2	_LevelMultiplayerPlace2Icon;
	public ui.Image.InspectorParams2	_LevelMultiplayerPlace3Icon;
	public ui.Image.InspectorParams2	_LevelMultiplayerPlaceBelow3Icon;
	public TimeControl.InspectorParams	_LevelTimer;
	public TimeControl.InspectorParams	_TournamentTimer;
	public StaticText.InspectorParams	_BatteryCount;

	public Image_Animated.InspectorParams	_LevelEffect;

	/// <summary>
	/// Frame of _LevelEffect at which the icon swap happens, so the change is hidden behind the
	/// animation.
	/// </summary>
	public int			_LevelEffectActionFrame;

	/// <summary>
	/// Gap between consecutive effects of the same type. _LevelEffectCompleteDeltaTime is the extra
	/// pause between the last completion and the first new-level reveal.
	/// </summary>
	public float		_LevelEffectSequenceDeltaTime;
	public float		_LevelEffectCompleteDeltaTime;
	public AudioClip	_LevelEffectSound;

	public Image_Animated.InspectorParams	_LevelLightingEffect;
	public Image_Animated.InspectorParams	_LevelLightingEffect2;

	public Widget_TimerButton	_SpecialOfferButtonWidget;
	public InspectorPos _SpecialOfferButtonPos;

	public Widget_WatchForRewardButton	_WatchForRewardButtonWidget;
	public InspectorPos _WatchForRewardButtonPos;
	public Window_SpecialOffer _SpecialOfferWindow;
	public Window_CloudSync	 _CloudSyncWindow;

	public UI_ImageGroup[] _ImageGroups;
	public StaticText.InspectorParams[]	_Texts;

	private Layer m_layer = null;
	private Layer m_mapLayer = null;

	private LayerScroller		m_mapLayerScroller = null;

	private ui.Screen m_shopScreen = null;
	private ShopItemBase  m_locationToUnlock = null;
	private ShopItemBase  m_locationUnlockAll = null;

	private InAppProcessor	m_inAppProcessor = null;

	/// <summary>
	/// Appear and complete animations queued by Init, in the order of the levels loop.
	/// </summary>
	private List<LevelEffect> m_levelEffects = null;
	/// <summary>
	/// Effect clock. It only advances while no window, dialog or blink-charging animation is
	/// showing, so effects never play behind a popup.
	/// </summary>
	private float			m_levelEffectTime = 0.0f;

	private List<Image_Animated> m_animations = null;
	/// <summary>
	/// Level icons that need a ManualUpdate each frame, for example to run their countdown timers.
	/// </summary>
	private List<MapLevel> m_animatedLevels = null;

	private SpecialOfferShopItem	m_offer = null;
	private Widget_TimerButton		m_specialOfferButton = null;
	private Widget_WatchForRewardButton m_watchForRewardButton = null;

	private bool m_dailyChallengeComplete = false;
	/// <summary>
	/// True while any level effect is starting or running. It holds back transaction polling, ads
	/// and deferred windows until the animations finish.
	/// </summary>
	private bool m_onEffect = false;
	private WaitFor m_waitFor = WaitFor.None;

	/// <summary>
	/// These static request flags survive screen rebuilds. Other code sets them before the map
	/// opens and Init or ManualUpdate consumes them.
	/// </summary>
	private static bool m_showBuyOrUpgrade = false;
	private static bool m_showOfferWindow = false;
	/// <summary>
	/// Counts how many times the random-offer branch was reached. An offer is shown only when the
	/// count is a multiple of 4, so on the 1st, 5th, 9th visit and so on.
	/// </summary>
	private static int m_offerWindowCounter = 0;
	private static bool m_promptRateUs = false;
	private static bool m_showBlinkCharging = false;
	private static int m_oldBlinkEnergy = 0;

	/// <summary>
	/// Stores the request for Init. A later call replaces any pending request, and Init shows it
	/// only when no higher-priority window wins.
	/// </summary>
	public static void ShowBuyOrDieWindow(ShopItemBase weapon, ShopItemBase suit)
	{
		m_showBuyOrDieParams = new ShowBuyOrDieWindowParams();
		m_showBuyOrDieParams.weapon = weapon;
		m_showBuyOrDieParams.suit = suit;
	}
	public static void ShowBuyOrUpgradeWindow()
	{
		m_showBuyOrUpgrade = true;
	}
	public static void ShowOfferWindow()
	{
		m_showOfferWindow = true;
	}
	public static void PromptRateUs()
	{
		m_promptRateUs = true;
	}
	/// <summary>
	/// Across several calls before the animation plays, keeps the lowest old energy. For example,
	/// calls with 5 then 3 store 3, and a later 7 keeps 3, so the animation starts from the
	/// smallest value.
	/// </summary>
	public static void ShowBlinkCharging(int oldEnergy)
	{
		if(!m_showBlinkCharging)
			m_oldBlinkEnergy = oldEnergy;
		else if(oldEnergy < m_oldBlinkEnergy)
			m_oldBlinkEnergy = oldEnergy;
		m_showBlinkCharging = true;
	}
	/// <summary>
	/// False when no indicator was instantiated, which uses Unity's object-to-bool check.
	/// </summary>
	private bool onBlinkCharging
	{
		get
		{
			return m_hasItemIndicator && m_hasItemIndicator.onBlinkCharging;
		}
	}

	// Screen

	protected override bool OnBackButton()
	{
		// Before Init has created the layer, the back button is not handled.
		if(m_layer == null)
			return	false;

		m_layer.FireEvent(new ui.Event("screen_main"));
		return	true;
	}

	/// <summary>
	/// Builds the whole screen. It returns early without calling base.Init when createLayer is
	/// null, and it stops after base.Init if either layer fails to create.
	/// </summary>
	public override void Init(CreateLayer createLayer, DestroyLayer destroyLayer, object param)
	{
		if(createLayer == null)
			return;

		base.Init(createLayer, destroyLayer, param);

		m_levelEffects = new List<LevelEffect>();
		m_animations = new List<Image_Animated>();
		m_animatedLevels = new List<MapLevel>();
		m_levelEffectTime = 0.0f;
		m_waitFor = WaitFor.None;

		// The map goes on Layer0 and the buttons and widgets on Layer1, so the UI draws above the
		// scrolled map.
		m_mapLayer = createLayer("map_screen_map", Renderer2D.RenderLayer.Layer0);
		m_layer = createLayer("map_screen", Renderer2D.RenderLayer.Layer1);
		if(m_mapLayer == null || m_layer == null)
			return;

		App.account.DailyChallenge_Update();
		m_dailyChallengeComplete = App.account.isDailyChallengeComplete;
		App.account.SpecialLevel_Update();

		// Converts the inspector border offsets to screen pixels. The viewport is the screen
		// height minus both borders.
		int topBorder = (int)UI.CalcRect(new Rect(0, _MapTopBorder, 0, 0), HAlign.Left, VAlign.Top, SizeScale.Default).y;
		int bottomBorder = (int)UI.CalcRect(new Rect(0, _MapBottomBorder, 0, 0), HAlign.Left, VAlign.Top, SizeScale.Default).y;
		Rect screenRect = new Rect(0, topBorder, UI.screenWidth, UI.screenHeight - topBorder - bottomBorder);
		Rect midlayerRect = new Rect(0, 0, _MapTexture ? _MapTexture.width : 1024, _MapTexture ? _MapTexture.height : 1024);

		// The image is placed with a fixed vertical offset and height. Once the texture image is
		// created, midlayerRect is replaced with the rect the layer actually computed.
		midlayerRect.y = -276;
		midlayerRect.height = 1300;

		// Small screens zoom the map by 1.2. The scroller rect and the scroll position below are
		// converted with the same factor.
		float scale = UI.smallScreen ? 1.2f : 1.0f;
		m_mapLayer.SetScale(scale);

		if(_MapTexture)
		{
			ui.Image.InspectorParams p = new ui.Image.InspectorParams();
			p.texture = _MapTexture;
			p.rect.rect = midlayerRect;
			p.rect._Scale = SizeScale.Max;
			p.uv = new Rect(0, 0, _MapTexture.width, _MapTexture.height);
			p._Order = 0;

			ui.Image image = m_mapLayer.CreateImage(p);
			if(image != null)
				midlayerRect = image.rect;
		}

		CreateImageGroups(_ImageGroups, m_layer);
		CreateTexts(_Texts, m_layer);

		m_layer.CreateButton(_ButtonHome, new ui.Event("screen_main"));
		m_layer.CreateButton(_ButtonProgress, new ui.Event("screen_progress"));
		m_layer.CreateButton(_ButtonShop, new ui.Event("screen_shop"));

		List<dr.UID> existingLevels;

		Account.Settings settings = App.account.settings;
		// existingLevels holds the levels whose reveal was already shown. It decides which levels
		// still need an appear effect and which completed levels should animate away, and it is
		// written back to settings after the loop.
		existingLevels = new List<dr.UID>(settings.map.levels.Length);
		existingLevels.AddRange(settings.map.levels);

		// Copies the account's level list so the special and tournament levels can be appended
		// without changing the account.
		List<Account.LevelState>	levels = new List<Account.LevelState>(App.account.levels);

		if(App.account.currentSpecialLevel)
		{
			levels.Add(new Account.LevelState(Account.LevelState.State.Played, App.account.currentSpecialLevel));
		}
		Multiplayer.Tournament currentTournament = Multiplayer.GetCurrentTournament();
		// A joined tournament adds its level unless the final prize is already set. A player who
		// has not joined, with a rank above 0, gets an events button that links to the Social
		// events tab instead.
		if(currentTournament && currentTournament.joined)
		{
			if(currentTournament.level && !currentTournament.finalPrize)
			{
				levels.Add(new Account.LevelState(Account.LevelState.State.Played, currentTournament.level));
			}
		}
		else
		{
			if(App.account.mission.rank > 0)
			{
				// if user unregistered from FB => he must be taken to Facebook screen and connect FB there
				// if user hasn't participated in the current event(not joined) then show Social:Events screen
				if(!dr.Facebook.connected || currentTournament)
				{
					Screen_Social.Params p = new Screen_Social.Params();
					p.showTab = Screen_Social.Tab.Events;
					Widget_TimerButton eventWidget = this.InstantiateGui<Widget_TimerButton>(_NotJoinedTourtamentTimerButtonWidget);
					if(eventWidget)
					{
						eventWidget.Init(currentTournament ? currentTournament.timeLeft : new TimeSpan(), new ui.Event("screen_social", p), _NotJoinedTourtamentTimerButtonWidgetPos,
											UI.screenRect, m_mapLayer);
						// Without a tournament there is nothing to count down, so only the button
						// shows.
						if(currentTournament == null)
							eventWidget.HideTimer();
						m_widgets.Add(eventWidget);
					}
				}
			}
		}

		// The loop index i becomes part of the click event name ("level_" + i) and of the draw
		// order 500 + i. Later levels draw above earlier ones.
		for(int i = 0; i < levels.Count; i++)
		{
			Account.LevelState state = levels[i];

			LevelDesc level = state.level.GetComponent<LevelDesc>();
			if(!level)
				continue;

			LevelProgress progress = LevelProgressHelper.GetProgress(level);

			MapLevel.InspectorParams p = new MapLevel.InspectorParams();
			p.style		= level._Icon;
			p.pos._X	= Mathf.RoundToInt(level._MapX);
			p.pos._Y	= Mathf.RoundToInt(level._MapY);
			p.pos._HAlign = HAlign.Left_C;
			p.pos._VAlign = VAlign.Top_B;
			p.pos._Scale = SizeScale.Max;
			p.pos._Order = 500 + i;
			p.sound = App.globalParams._GUI._ButtonSound;
			p.timer = null;

			ui.Image passedIcon = null;

			// The first switch chooses the corner icon. Survival levels show cups instead of the
			// death or complete icon.
			switch(state.state)
			{
				case Account.LevelState.State.New:
					p.icon = _LevelNewIcon;
					break;
				case Account.LevelState.State.Dead:
					if(!LevelProgressHelper.IsSurvival(LevelProgressHelper.GetProgress(level)))
						p.icon = _LevelDeathIcon;
					break;
				case Account.LevelState.State.Completed:
					if(!progress || !LevelProgressHelper.IsSurvival(progress))
						p.icon = _LevelCompleteIcon;
					break;
				// A closed completed level always gets the passed marker when it has a style. If
				// its reveal is no longer recorded in existingLevels, it gets no clickable icon at
				// all and only the marker remains.
				case Account.LevelState.State.CompletedClosed:
					if(p.style)
					{
						Rect rect = UI.CalcRect(new Rect(p.pos._X, p.pos._Y, p.style._Width, p.style._Height), p.pos._HAlign, p.pos._VAlign, p.pos._Scale);
						_LevelPassedIcon._Position._Order = 10 + i;
						passedIcon = m_mapLayer.CreateImage(_LevelPassedIcon, rect);
						if(!existingLevels.Contains(level.prefabUID))
							continue;
					}
					break;
			}

			// The battery level loses its state icon and turns inactive at zero batteries. Its
			// count is drawn on top after the icon is created.
			if(LevelProgressHelper.IsBattery(progress))
			{
				p.icon = null;
				if(App.account.batteries == 0)
					p.style = level._IconInactive;
			}

			// While the daily challenge is open it gets the two lighting animations. Once done it
			// is shown inactive with a timer until the next one.
			if(LevelProgressHelper.IsDailyChallenge(progress))
			{
				p.icon = null;
				if(!m_dailyChallengeComplete)
				{
					CreateLevelHighlight(p);
				}
				else
				{
					p.style = level._IconInactive;
					p.timer = _LevelTimer;
				}
			}
			else if(LevelProgressHelper.IsTournament(progress) && currentTournament)
			{
				if(currentTournament.alive || currentTournament.waitResults)
					p.timer = _TournamentTimer;
			}

			// A special level that is not ready yet is shown inactive with a countdown, and it is
			// also disabled after creation.
			if(level.special)
			{
				p.icon = null;
				if(App.account.isSpecialLevelReady)
				{
					CreateLevelHighlight(p);
				}
				else
				{
					p.style = level._IconInactive;
					p.timer = _LevelTimer;
				}
			}

			// Survival levels with a recorded score, meaning a score of 0 or more, get a place
			// badge from friends' or opponents' scores and a cup icon. Cup numbers 0, 1 and 2 map
			// to bronze, silver and gold.
			if(LevelProgressHelper.IsSurvival(progress))
			{
				int levelScore = App.scores.GetLevelScore(level._LevelID);
				if(levelScore >= 0)
				{
					int place = GetPlayerPlace(level._LevelID, levelScore);
					switch(place)
					{
					case 1:
						p.multiplayerIcon = _LevelMultiplayerPlace1Icon;
						break;
					case 2:
						p.multiplayerIcon = _LevelMultiplayerPlace2Icon;
						break;
					case 3:
						p.multiplayerIcon = _LevelMultiplayerPlace3Icon;
						break;
					default:
						// Places above 3 get the generic badge. -1 means no comparison data and
						// leaves no badge.
						if(place > 3)
							p.multiplayerIcon = _LevelMultiplayerPlaceBelow3Icon;
						break;
					}

					if(place != -1)
						p.icon = null;

					int cupNumber = LevelProgressHelper.GetCupNumber(progress, levelScore);
					p.icon = new ui.Image.InspectorParams2();
					p.icon._Position = _CupImagePos;

					switch(cupNumber)
					{
					case 0:
						p.icon._Image = _BronzeCupImage;
						break;
					case 1:
						p.icon._Image = _SilverCupImage;
						break;
					case 2:
						p.icon._Image = _GoldCupImage;
						break;
					}
				}
			}

			// The LevelDesc travels as the event parameter, so OnEvent can open the right window
			// without the index.
			MapLevel levelIcon = m_mapLayer.CreateMapLevel(p, new ui.Event("level_" + i, level));
			if(levelIcon == null)
				continue ;

			StaticText textIcon = null;

			if(LevelProgressHelper.IsBattery(progress))
			{
				// Drawn one order above the icon so the battery count sits on top of it.
				_BatteryCount._Pos._Order = p.pos._Order + 1;
				_BatteryCount._Text = App.account.batteries.ToString();
				textIcon = m_mapLayer.CreateText(_BatteryCount, levelIcon.rect);
			}

			// Timed levels go into m_animatedLevels so ManualUpdate can run their countdowns.
			if(LevelProgressHelper.IsDailyChallenge(progress))
			{
				m_animatedLevels.Add(levelIcon);
				if(m_dailyChallengeComplete)
					levelIcon.SetTimer(App.account.nextDailyBonusTimeLeft);
			}
			else if(currentTournament && LevelProgressHelper.IsTournament(progress))
			{
				if(currentTournament.alive)
				{
					levelIcon.SetTimer(currentTournament.timeLeft);
					m_animatedLevels.Add(levelIcon);
				}
				else if(currentTournament.waitResults)
				{
					levelIcon.SetTimer(currentTournament.resultsTimeLeft);
					m_animatedLevels.Add(levelIcon);
				}
			}

			if(level.special)
			{
				m_animatedLevels.Add(levelIcon);
				if(!App.account.isSpecialLevelReady)
				{
					levelIcon.SetTimer(App.account.nextSpecialLevelTimeLeft);
					levelIcon.enabled = false;
				}
			}

			// The second switch queues effects. A New level that has not been revealed yet starts
			// hidden and gets an appear effect. A CompletedClosed level that is still recorded
			// gets a vanish effect.
			switch(state.state)
			{
				case Account.LevelState.State.New:
					if(!existingLevels.Contains(level.prefabUID))
					{
						if(p.style)
						{
							LevelEffect effect = new LevelEffect();
							effect.type = LevelEffect.Type.NewLevel;
							effect.level = levelIcon;
							// Hidden until the effect reaches the action frame, together with its
							// battery count when it has one.
							levelIcon.visible = false;
							Rect rect = UI.CalcRect(new Rect(p.pos._X, p.pos._Y, p.style._Width, p.style._Height), p.pos._HAlign, p.pos._VAlign, p.pos._Scale);
							effect.effect = m_mapLayer.CreateAnimatedImage(_LevelEffect, rect);
							if(effect.effect != null)
							{
								effect.effect.visible = false;
								effect.battaries = textIcon;
								if(effect.battaries != null)
									effect.battaries.visible = false;
								m_levelEffects.Add(effect);
							
								// Recorded only after the animation was actually created, so a
								// failed creation retries the reveal the next time the map opens.
								existingLevels.Add(level.prefabUID);
							}
						}
					}
					break;
				case Account.LevelState.State.CompletedClosed:
					if(existingLevels.Contains(level.prefabUID) && p.style)
					{
						LevelEffect effect = new LevelEffect();
						effect.type = LevelEffect.Type.LevelComplete;
						effect.level = levelIcon;
						effect.passedIcon = passedIcon;
						if(effect.passedIcon != null)
							effect.passedIcon.visible = false;
						Rect rect = UI.CalcRect(new Rect(p.pos._X, p.pos._Y, p.style._Width, p.style._Height), p.pos._HAlign, p.pos._VAlign, p.pos._Scale);
						effect.effect = m_mapLayer.CreateAnimatedImage(_LevelEffect, rect);
						if(effect.effect != null)
						{
							effect.effect.visible = false;
							m_levelEffects.Add(effect);
						
							// Removed after the vanish effect is queued, so later visits take the
							// passed-marker-only path above.
							existingLevels.Remove(level.prefabUID);
						}
					}
					break;
			}

			// Open levels are drawn but cannot be clicked.
			if(state.state == Account.LevelState.State.Open)
				levelIcon.enabled = false;
		}

		// save completed levels
		settings = App.account.settings;
		settings.map.levels = existingLevels.ToArray();
		App.account.settings = settings;
		App.account.SaveSettings();

		// inapp purchases
		m_inAppProcessor = new InAppProcessor();
		// Dialogs from the processor close through this event name, which OnEvent handles below.
		m_inAppProcessor.Init(CreateOkDialog, "closeInAppProcessorDialog_MapScreen");

		// Looks for the first in-app bundle whose item UIDs are all locations, with at least three
		// of them. If it is not purchased yet, it becomes the alternative offer on each location
		// unlock window.
		if(dri.App.globalParams._ShopItems != null)
		{
			bool hm = false;
			foreach(dr.ShopItemBase item in dri.App.globalParams._ShopItems)
			{
				if(!item || !item.inApp || item.itemCount < 2)
					continue;

				int locations = 0;
				bool good = true;
				for(int j=0; j<item.itemCount; ++j)
				{
					dr.UID uid = item.GetItemUID(j);
					if(!uid)
						continue;
					if(dr.ShopHelpers.GetType(uid) != ShopHelpers.ItemType.Location)
					{
						good = false;
						break;
					}
					++locations;
				}
				
				if(locations < 3 || !good)
					continue;

				hm = dri.App.account.IsProductPurchased(item.inApp_productID);
				if(!hm)
					m_locationUnlockAll = item;
				// Only the first matching bundle is considered, whether it was purchased or not.
				break;
			}

			// When the bundle is owned, no lock overlays are drawn.
			if(!hm)
			{
				int lockOrder = 1;

				foreach(dr.ShopItemBase item in dri.App.globalParams._ShopItems)
				{
					if(!item || !item.inApp || !dr.ShopHelpers.IsSingleItem(item))
						continue;

					dr.Location location = dr.ShopHelpers.GetLocation(item.GetItemUID(0));
					if(!location)
						continue;

					// Owning any single location clears the bundle reference, so later lock
					// buttons and the close_shop path pass null as the alternative.
					if(dri.App.account.HasLocation(location.prefabUID))
					{
						m_locationUnlockAll = null;
						continue;
					}

					// Each locked location gets its own band of 100 draw orders. Within the band,
					// the order is image, then lock and rank texts, then title, then button, so
					// the 2nd location uses 200 to 203.
					int order = 100 * lockOrder;
					location._MapImage._Position._Order = order;
					m_mapLayer.CreateImage(location._MapImage);
					location._MapLock._Position._Order = order + 1;
					m_mapLayer.CreateImage(location._MapLock);
					location._MapUnlockRank._Pos._Order = order + 1;
					m_mapLayer.CreateText(location._MapUnlockRank);
					location._MapUnlockRank2._Pos._Order = order + 1;
					m_mapLayer.CreateText(location._MapUnlockRank2);
					location._MapTitle._Pos._Order = order + 2;
					m_mapLayer.CreateText(location._MapTitle);
					location._MapUnlockButton._Position._Order = order + 3;
					m_mapLayer.CreateButton(location._MapUnlockButton, new ui.Event("show_location_unlock_window", new Window_Location.Params(item, m_locationUnlockAll)));

					++lockOrder;
				}
			}
		}

		// control

		m_mapLayerScroller = new LayerScroller();

		// The viewport is divided by the map scale because the scroller works in unscaled map
		// coordinates.
		Rect r = screenRect;
		r.x /= scale; r.y /= scale; r.width /= scale; r.height /= scale;
		m_mapLayerScroller.Init(midlayerRect, r, 0.4f, m_mapLayer);

		int px, py;
		px = 0;
		// The default position shows the bottom of the map. For example, yMax 1024, scale 1 and a
		// viewport of 600 give py 424.
		py = (int)(midlayerRect.yMax * scale - screenRect.height);
		if(settings.map.hasData)
		{
			Rect scrollRect = m_mapLayerScroller.scrollableRect;
			// A saved position is a fraction of the scrollable area. For example, 0.5 of a
			// 800-wide area gives px 400, so it survives a change of screen size.
			px = Mathf.FloorToInt(settings.map.x * scrollRect.width);
			py = Mathf.FloorToInt(settings.map.y * scrollRect.height);
		}

		// When effects are queued, the view is centred on the bounding box of all affected icons
		// instead, and m_onEffect blocks other activity from the first frame.
		if(m_levelEffects.Count > 0)
		{
			m_onEffect = true;

			float minX = float.MaxValue;
			float maxX = float.MinValue;
			float minY = float.MaxValue;
			float maxY = float.MinValue;
			int newLevels = 0;
			int completedLevels = 0;

			foreach(LevelEffect effect in m_levelEffects)
			{
				switch(effect.type)
				{
					case LevelEffect.Type.NewLevel:
						++newLevels;
						break;
					case LevelEffect.Type.LevelComplete:
						++completedLevels;
						break;
				}

				minX = Mathf.Min(effect.level.rect.xMin, minX);
				maxX = Mathf.Max(effect.level.rect.xMax, maxX);
				minY = Mathf.Min(effect.level.rect.yMin, minY);
				maxY = Mathf.Max(effect.level.rect.yMax, maxY);
			}

			float x = (maxX + minX) * 0.5f;
			float y = (maxY + minY) * 0.5f;

			// Moves the centre by half the passed icon's size.
			if(_LevelPassedIcon._Image)
			{
				x -= _LevelPassedIcon._Image._Width * 0.5f;
				y -= _LevelPassedIcon._Image._Height * 0.5f;
			}

			px = Mathf.RoundToInt(x * scale - screenRect.width/2);
			py = Mathf.RoundToInt(y * scale - screenRect.height/2);

			// Completion effects start at 0.8 s, and reveals follow after all completions plus the
			// extra gap. For example, with 2 completions, a sequence delta of 0.3 and a complete
			// delta of 0.5: completions at 0.8 and 1.1, reveals at 1.9, 2.2 and so on.
			float timer = 0.8f;
			float timerIcons = timer + completedLevels * _LevelEffectSequenceDeltaTime;
			if(completedLevels > 0)
				timerIcons += _LevelEffectCompleteDeltaTime;
			float timerLevels = timer;

			foreach(LevelEffect effect in m_levelEffects)
			{
				switch(effect.type)
				{
					case LevelEffect.Type.NewLevel:
						effect.onTime = timerIcons;
						timerIcons += _LevelEffectSequenceDeltaTime;
						break;
					case LevelEffect.Type.LevelComplete:
						effect.onTime = timerLevels;
						timerLevels += _LevelEffectSequenceDeltaTime;
						break;
				}
			}
		}

		m_mapLayerScroller.SetXY(px, py);

		if(_HasItemIndicator != null)
		{
			m_hasItemIndicator = InstantiateGui<HasItemIndicator>(_HasItemIndicator);
			if(m_hasItemIndicator)
			{
				m_hasItemIndicator.Init(m_layer, false);
				m_hasItemIndicator.transform.parent = transform; // attached to screen not to layer or m_widget.
				// for HasItemIndicator for correct generate event screen!
				// because ManualUpdate event method execeute before layer update
				// need for correct initialize coords for breaking screen CheckAndShowBreakingScreen

			}
		}

		// The rate-us request is consumed even when there is no connection or the account does not
		// want the prompt.
		if(m_promptRateUs)
		{
			m_promptRateUs = false;
			if(dri.App.account.promptRateUs && dri.App.hasInternetConnection)
				CreateRateUsWindow();
		}

		// At most one popup opens per Init, in this priority order: tap-to-turn info, the
		// account's current special offer on its first showing, buy-or-die, buy-or-upgrade, then
		// the periodic random offer.
		if(!customWindowPresent)
		{
			if(CheckedCreateTapToTurnInfoWindow()){}
			else if(dri.App.account.currentOffer is SpecialOfferShopItem && !dri.App.account.currentOfferShown)
			{
				// Starts the offer timer and marks it shown, so later visits show the timed button
				// below instead of the window.
				dri.App.account.StartCurrentOfferTimer();
				dri.App.account.SetCurrentOfferShown();
				CreateSpecialOfferWindow(dri.App.account.currentOffer as SpecialOfferShopItem); // top priority offer if any
			}
			else if(m_showBuyOrDieParams != null)
			{
				CreateBuyOrDieWindow(m_showBuyOrDieParams.weapon, m_showBuyOrDieParams.suit);
				m_showBuyOrDieParams = null;
			}
			else if(m_showBuyOrUpgrade)
			{
				CreateBuyOrUpgradeWindow();
				m_showBuyOrUpgrade = false;
			}
			else if(m_showOfferWindow && !dri.App.account.HasNoAdsItem() && dri.App.account.mission.rank >= 1)
			{
				// Only offers that are not hidden and not already purchased can be drawn at
				// random.
				if((m_offerWindowCounter % 4) == 0)
				{
					List<SpecialOfferShopItem> offers = new List<SpecialOfferShopItem>();
					foreach(dr.ShopItemBase item in dri.App.globalParams._ShopItems)
					{
						SpecialOfferShopItem offer = item as SpecialOfferShopItem;
						if(offer && !offer.hidden && !dri.App.account.IsProductPurchased(offer.inApp_productID))
							offers.Add(offer);
					}
					if(offers.Count > 0)
					{
						SpecialOfferShopItem offer = offers[dr.Rand.Random(offers.Count)];
						CreateSpecialOfferWindow(offer);
					}
				}
				m_offerWindowCounter++;
			}
		}

		// Cleared even when another window took priority, so a missed offer request is not kept
		// for later.
		m_showOfferWindow = false;
		// Once the current offer has been shown, a timer button links back to it. ManualUpdate
		// removes the button when the account's current offer changes.
		if(_SpecialOfferButtonWidget && dri.App.account.currentOffer is SpecialOfferShopItem && dri.App.account.currentOfferShown)
		{
			m_offer = dri.App.account.currentOffer as SpecialOfferShopItem;

			m_specialOfferButton = this.InstantiateGui<Widget_TimerButton>(_SpecialOfferButtonWidget);
			if(m_specialOfferButton)
				m_specialOfferButton.Init(dri.App.account.currentOfferTime, new ui.Event("specialOffer_mapScreen", m_offer), _SpecialOfferButtonPos, UI.screenRect, m_layer);
		}

		CheckedCreateWatchForRewardButton();
	}

	public override void ManualDestroy()
	{
		DestroyCustomWindow();
		DestroyDialog();
		DestroyShopScreen();

		if(m_mapLayerScroller != null)
		{
			int x, y;
			m_mapLayerScroller.GetXY(out x, out y);
			Rect rect = m_mapLayerScroller.scrollableRect;
			Account.Settings settings = dri.App.account.settings;
			settings.map.hasData = true;
			settings.map.x = rect.width > 0 ? (float)x / rect.width : 0.0f;
			settings.map.y = rect.height > 0 ? (float)y / rect.height : 0.0f;
			dri.App.account.settings = settings;
			dri.App.account.SaveSettings();
		}

		if(m_destroyLayer != null)
		{
			if(m_layer != null)
			{
				m_destroyLayer(m_layer.name);
				m_layer = null;
			}
			if(m_mapLayer != null)
			{
				m_destroyLayer(m_mapLayer.name);
				m_mapLayer = null;
			}
		}

		base.ManualDestroy();
	}

	/// <summary>
	/// Handles named events from both layers and from child windows. Unmatched names are passed to
	/// the shop screen, if one is open, and then to the base screen.
	/// </summary>
	public override void OnEvent(ui.Event e)
	{
		switch (e.name)
		{
			case "show_location_unlock_window":
				// Only one custom window exists at a time, so the current one is closed before the
				// new one opens.
				DestroyCustomWindow();

				if(e.param is Window_Location.Params)
				{
					Window_Location.Params lParams = e.param as Window_Location.Params;
					CreateLocationWindow(lParams.location, lParams.locationAlternative);
				}

				break;

			case "purchaseLocation_locationWindow":
				DestroyCustomWindow();

				if(e.param is ShopItemBase)
				{
					if(!dri.App.InApp.isInAppPurchaseAvailable)
                        CreateInAppDisabledDialog();
                    else
					{
						ShopItemBase pe = e.param as ShopItemBase;

						// The wait window appears only when the store accepts the purchase
						// request, and it is removed by the transaction polling in ManualUpdate.
						if(pe && dri.App.InApp.BuyProduct(pe.inApp_productID))
							CreateWaitWindow(WaitFor.Purchase);
					}
				}

				break;

			case "open_shop":
				DestroyDialog();
				if(e.param is ShopItemBase)
				{
					// Remembers the location so the unlock window can be reopened when the shop
					// closes.
					m_locationToUnlock = e.param as ShopItemBase;
					DestroyCustomWindow();
				}
				OpenShopScreen();
				break;

			case "close_shop":
				DestroyShopScreen();

				if(m_locationToUnlock)
				{
					CreateLocationWindow(m_locationToUnlock, m_locationUnlockAll);
					m_locationToUnlock = null;
				}

				break;

			case "close_level_window":
				DestroyCustomWindow();

				if(e.param is LevelDesc)
				{
					LevelDesc prefab = e.param as LevelDesc;

					Account.LevelState state = dri.App.account.GetLevelState(prefab.prefabUID);
					// Closing the window of a New level drops that state and rebuilds the map,
					// which removes the new marker.
					if(state != null && state.state == Account.LevelState.State.New)
					{
						dri.App.account.DropNewLevelState(prefab.prefabUID);
						dri.App.account.Save();
						m_layer.AddEvent(new ui.Event("screen_map"));
					}
				}

				break;

			case "closeWindow_locationWindow":
				DestroyCustomWindow();
				break;

			case "closeInAppProcessorDialog_MapScreen":
				DestroyDialog();

				if(e.param is InAppProcessor.EventParams)
				{
					InAppProcessor.EventParams p = e.param as InAppProcessor.EventParams;

					// Purchased and Restored both rebuild the map so newly owned locations lose
					// their locks.
					switch(p.state)
					{
						case InAppProcessor.State.Purchased:
							m_layer.AddEvent(new ui.Event("screen_map"));
							break;
						case InAppProcessor.State.Restored:
							m_layer.AddEvent(new ui.Event("screen_map"));
							break;
					}
				}
				break;

			case "close_rateUsWindow":
				DestroyCustomWindow();
				break;

			case "specialOffer_mapScreen":
				if(e.param is SpecialOfferShopItem)
					CreateSpecialOfferWindow(e.param as SpecialOfferShopItem);
				break;
			case "close_specialOfferWindow":
				DestroyCustomWindow();
				break;

			case "watchForRewardButton_mapScreen":
				CreateWatchForRewardWindow(Widget_WatchForRewardButton.reward, Widget_WatchForRewardButton.rewardType, "closeWatchForRewardWindow_mapScreen");
				break;
			case "closeWatchForRewardWindow_mapScreen":
				DestroyCustomWindow();
				// The window reports with true when the reward was granted. The reward is then
				// cleared and the map rebuilt so the button state refreshes.
				if(e.param is bool && (bool)e.param)
				{
					Widget_WatchForRewardButton.ClearCurrentReward();
					m_layer.AddEvent(new ui.Event("screen_map"));
				}
				break;
			case "chargeEnergy":
				CreateEnergyChargeWindow();
				break;
			case "close_chargeEnergyWindow":
				DestroyCustomWindow();
				break;
			case "close_buyOrDieWindow":
				DestroyCustomWindow();
				break;
			case "close_buyOrUpgradeWindow":
				DestroyCustomWindow();
				break;

			default:
				// Catches the per-level click events from Init. The name must be longer than the
				// prefix and the parameter a LevelDesc.
				if(e.name.Length > "level_".Length && e.name.Substring(0, "level_".Length) == "level_" && e.param is LevelDesc)
				{
					LevelDesc level = e.param as LevelDesc;
					LevelProgress progress = LevelProgressHelper.GetProgress(level);
					// Tournament and survival levels open their own screens. Other levels open the
					// level window over the map.
					if(LevelProgressHelper.IsTournament(progress))
					{
						Screen_LevelTournament.Params p = new Screen_LevelTournament.Params();
						p.tournament = Multiplayer.GetCurrentTournament();
						m_layer.AddEvent(new ui.Event("screen_levelTournament", p));
					}
					else if(LevelProgressHelper.IsSurvival(progress))
					{
						Screen_LevelSurvival.Params p = new Screen_LevelSurvival.Params();
						p.level = level;
						m_layer.AddEvent(new ui.Event("screen_levelSurvival", p));
					}
					else if(_LevelWindow)
					{
						Window_Level window = InstantiateGui<Window_Level>(_LevelWindow);
						if(window)
						{
							window.Init(m_createLayer, m_destroyLayer, level);
							SetCustomWindow(window);
						}
					}
				}
				else
				{
					if(m_shopScreen)
						m_shopScreen.OnEvent(e);
	
					base.OnEvent(e);
				}
				break;
		}
	}

	/// <summary>
	/// Runs each frame. While the shop screen is open it receives all updates and the map is
	/// frozen.
	/// </summary>
	public override void ManualUpdate()
	{
		base.ManualUpdate();

		if(m_shopScreen)
		{
			m_shopScreen.ManualUpdate();
			return;
		}

		if(m_hasItemIndicator)
			m_hasItemIndicator.ManualUpdate();

		if(m_mapLayerScroller != null)
			m_mapLayerScroller.ManualUpdate();

		foreach(Widget w in m_widgets)
			w.ManualUpdate();

		if(m_specialOfferButton)
		{
			m_specialOfferButton.ManualUpdate();
			// The button is tied to the offer it was built for and is removed when the account's
			// current offer changes.
			if(dri.App.account.currentOffer != m_offer)
			{
				Destroy(m_specialOfferButton.gameObject);
				m_specialOfferButton = null;
				m_offer = null;
			}
		}

		foreach(MapLevel l in m_animatedLevels)
			l.ManualUpdate();

		float deltaTime = dri.App.gameDeltaTime;

		if(!customWindowPresent && !dialogPresent)
		{
			// The blink animation waits for a free screen. While it plays, the level effects
			// pause.
			if(m_showBlinkCharging && m_hasItemIndicator)
			{
				m_hasItemIndicator.ShowBlinkChargeAnimation(m_oldBlinkEnergy);
				m_showBlinkCharging = false;
			}
			if(!onBlinkCharging)
			{
				// Reset each frame and set again by any effect that is starting or running.
				m_onEffect = false;
				m_levelEffectTime += deltaTime;

				foreach(LevelEffect effect in m_levelEffects)
				{
					switch(effect.state)
					{
						case LevelEffect.State.Created:
							if(effect.onTime <= m_levelEffectTime)
							{
								effect.state = LevelEffect.State.On;
								effect.effect.visible = true;

								if(_LevelEffectSound != null)
									UI.PlaySound(_LevelEffectSound);

								m_onEffect = true;
							}
							break;
						case LevelEffect.State.On:
							m_onEffect = true;

							effect.effect.ManualUpdate(deltaTime);
							// At the action frame the icon change is applied once. Done effects
							// keep animating until their frames run out.
							if(effect.effect.currentFrame >= _LevelEffectActionFrame)
							{
								switch(effect.type)
								{
									case LevelEffect.Type.LevelComplete:
										if(effect.passedIcon != null)
											effect.passedIcon.visible = true;
										effect.level.visible = false;
										break;
									case LevelEffect.Type.NewLevel:
										effect.level.visible = true;
										if(effect.battaries != null)
											effect.battaries.visible = true;
										break;
								}
								effect.state = LevelEffect.State.Done;
							}
							break;
						case LevelEffect.State.Done:
							effect.effect.ManualUpdate(deltaTime);
							break;
					}
				}
			}
		}

		foreach(Image_Animated a in m_animations)
			a.ManualUpdate(deltaTime);

		switch(m_waitFor)
		{
			case WaitFor.Purchase:
				// Purchase mode polls until the processor reports completion or the purchase wait
				// time passes, then shows a timeout dialog.
				if(m_inAppProcessor.ProcessTransactions())
					DestroyWaitWindow();
				else if(waitTime >= dr.Constants.waitPurchaseTime)
				{
					DestroyWaitWindow();
					CreateOkDialog("Timeout expired", "Check your internet connection");
				}
				break;
			default:
				// When not waiting, pending transactions are processed only on an idle screen so
				// their dialogs do not cover the effects.
				if(!m_onEffect && !dialogPresent && !customWindowPresent)
					m_inAppProcessor.ProcessTransactions();
				break;
		}

		// Ads, breaking screens, deferred windows and weapon upgrades are checked only when
		// nothing else is showing. Ads come first.
		if(!m_onEffect && !onBlinkCharging && !customWindowPresent && !dialogPresent)
		{
			if(showAds && (pellavel.ads.AdManager.ShowLevelComplete() || pellavel.ads.AdManager.ShowReturnToMap() || pellavel.ads.AdManager.ShowTutorialEnd() || pellavel.ads.AdManager.ShowTutorialSkip()))
			{
				DropShowAds();
			}
			else if(!CheckAndShowBreakingScreenAndWindows())
            {
                CheckFinishedWeaponUpgrade();
                if(!customWindowPresent)
				{
					App.account.DailyChallenge_Update();
					// If the daily challenge state changed while the map was open, the whole
					// screen is rebuilt so the icon and timer match.
					if(m_dailyChallengeComplete != App.account.isDailyChallengeComplete)
						m_layer.FireEvent(new ui.Event("screen_map"));
				}
			}
		}
	}

	/// <summary>
	/// Opens the shop in bank-only mode. Both map layers are hidden and disabled so they neither
	/// draw nor take input; DestroyShopScreen reverses this.
	/// </summary>
	void OpenShopScreen()
	{
		if(m_shopScreen || !_ShopScreen)
			return ;
		
		m_shopScreen = Instantiate(_ShopScreen);
		if(!m_shopScreen)
			return ;

		Screen_Shop.Params p = new Screen_Shop.Params();
		p.onlyBank = true;
        m_shopScreen.Init(m_createLayer, m_destroyLayer, p);

		m_layer.visible = false;
		m_layer.enabled = false;

		m_mapLayer.visible = false;
		m_mapLayer.enabled = false;
	}

	void DestroyShopScreen()
	{
		if(!m_shopScreen)
			return ;

		m_shopScreen.ManualDestroy();
		// Destroyed immediately so the layers are restored in the same frame.
		DestroyImmediate(m_shopScreen.gameObject);
		m_shopScreen = null;

		m_layer.visible = true;
		m_layer.enabled = true;

		m_mapLayer.visible = true;
		m_mapLayer.enabled = true;
	}

	/// <summary>
	/// Needs both a location and a window template; otherwise nothing opens.
	/// </summary>
	void CreateLocationWindow(ShopItemBase location, ShopItemBase alternative)
	{
		if(!location || !_LocationWindow)
			return;

		Window_Location window = InstantiateGui<Window_Location>(_LocationWindow);
		if(!window)
			return;

		window.Init(location, alternative, m_createLayer, m_destroyLayer);
		SetCustomWindow(window);
	}

	void CreateSpecialOfferWindow(SpecialOfferShopItem offer)
	{
		if(!_SpecialOfferWindow || !offer)
			return;

		Window_SpecialOffer window = InstantiateGui<Window_SpecialOffer>(_SpecialOfferWindow);
		if(!window)
			return;

		// Only the account's current offer shares its running timer. Any other offer opens with
		// the window's own setup.
		if(dri.App.account.currentOffer != offer)
			window.Init(offer, m_createLayer, m_destroyLayer);
		else
		{
			window.Init(offer, dri.App.account.currentOfferTime, m_createLayer, m_destroyLayer);
		}
		SetCustomWindow(window);
	}

	/// <summary>
	/// Ignored while a wait is already active, so one purchase wait at a time. Without this, a
	/// second call would open a second wait window.
	/// </summary>
	void CreateWaitWindow(WaitFor waitFor)
	{
		if(m_waitFor != WaitFor.None)
			return;

		CreateWaitWindow();

		m_waitFor = waitFor;
	}

	/// <summary>
	/// Clears the wait mode before closing, so ManualUpdate goes back to idle transaction polling.
	/// </summary>
	override protected void DestroyWaitWindow()
	{
		m_waitFor = WaitFor.None;
		base.DestroyWaitWindow();
	}

	/// <summary>
	/// Returns 1 plus the number of comparison scores that are at least playerScore, with ties
	/// ranked ahead of the player. It uses Facebook friends when a friend list exists and otherwise
	/// the stored opponents. The result is -1 for an empty level ID, no players or no scores.
	/// </summary>
	int GetPlayerPlace(string levelID, int playerScore)
	{
		if(levelID == null || levelID.Length == 0)
			return -1;

		List<int> scores = new List<int>();
		if(dr.Facebook.hasFriendList)
		{
			dr.Facebook.Player[] fb = dr.Facebook.friendsArray;
			if(fb.Length == 0)
				return -1;

			scores.Capacity = fb.Length;
			foreach(dr.Facebook.Player pl in fb)
			{
				int score = dri.App.opponents.GetLevelScore(pl.id, levelID);
				if(score >= 0)
					scores.Add(score);
			}
		}
		else
		{
			Dictionary<string, Opponents.Opponent> opp = dri.App.opponents.opponents;
			if(opp.Count == 0)
				return -1;

			scores.Capacity = opp.Count;
			foreach(KeyValuePair<string, Opponents.Opponent> pair in opp)
			{
				int score = pair.Value.GetLevelScore(levelID);
				if(score >= 0)
					scores.Add(score);
			}
		}

		if(scores.Count == 0)
			return -1;

		// Sorts descending. For scores 50, 30, 10: a player with 30 gets place 3, with 60 place 1,
		// and with 5 place 4.
		scores.Sort(delegate(int a, int b) {	return -1 * a.CompareTo(b);});

		for(int i=0; i<scores.Count; ++i)
		{
			if(scores[i] < playerScore)
				return i + 1;
		}

		return scores.Count + 1;
	}

	/// <summary>
	/// Adds two looping lighting animations over the icon's rect, updated through m_animations.
	/// Callers must pass params with a style set.
	/// </summary>
	void CreateLevelHighlight(MapLevel.InspectorParams p)
	{
		Rect rect = UI.CalcRect(new Rect(p.pos._X, p.pos._Y, p.style._Width, p.style._Height), p.pos._HAlign, p.pos._VAlign, p.pos._Scale);
		Image_Animated anim = m_mapLayer.CreateAnimatedImage(_LevelLightingEffect, rect);
		if(anim != null)
			m_animations.Add(anim);

		anim = m_mapLayer.CreateAnimatedImage(_LevelLightingEffect2, rect);
		if(anim != null)
			m_animations.Add(anim);
	}

	/// <summary>
	/// Always removes any existing button first, so calling this again never leaves two. The button
	/// is recreated only when a template exists, a reward is available and the rank is at least 1.
	/// </summary>
	void CheckedCreateWatchForRewardButton()
	{
		DestroyWatchForRewardButton();
		if(!_WatchForRewardButtonWidget || !Widget_WatchForRewardButton.IsAvailable() || dri.App.account.mission.rank < 1)
			return ;

		m_watchForRewardButton = InstantiateGui<Widget_WatchForRewardButton>(_WatchForRewardButtonWidget);
		if(m_watchForRewardButton)
			m_watchForRewardButton.Init(new ui.Event("watchForRewardButton_mapScreen"), _WatchForRewardButtonPos, UI.screenRect, m_layer);
	}

	void DestroyWatchForRewardButton()
	{
		if(!m_watchForRewardButton)
			return;
		Destroy(m_watchForRewardButton.gameObject);
		m_watchForRewardButton = null;
	}

	// buy or die window	

	public class ShowBuyOrDieWindowParams
	{
		public ShopItemBase weapon;
		public ShopItemBase suit;
	};	

	/// <summary>
	/// A pending buy-or-die request. Init shows it once and then sets this back to null.
	/// </summary>
	static private ShowBuyOrDieWindowParams m_showBuyOrDieParams = null;
}
