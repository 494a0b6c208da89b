using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using dr;
using pellavel.ads;

//--------------------------------------------------
/// <summary>
/// Client application class
/// </summary>
public class App: dri.App
{
  // news reader
  static WWW m_newsReader = null;

  const int LOADING_SKIP_FRAMES = 4; // frames to skip before leaving loading states
  const int LOGO_SHOW_TIME = 3; // logo show time
  const float PING_TIMEOUT = 20f; // ping timeout
  const float MAX_PING_TIME = 5f; // maximum ping time
  const bool DEV_BUILD = false; // development build flag
  const string SERVER_API_NAME = "YOUR_SERVER_API_NAME"; // game server API name
  
  /// <summary>
  /// Start this application
  /// </summary>
  public static void Start()
  {
    // already started
    if(m_state != State.Initial)
      return;
    
    // [IOS_FIX] flash memory thrash fix (loading frame rate downgrade to 3-4 fps)
    Application.backgroundLoadingPriority = ThreadPriority.Low;
    
    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    // read news and other drOnline data
    m_newsReader = new WWW("https://data.example/dr_data.json");
    
    // initialize data
    dr.Layers.Init();
    
    // prepare UI
    ui.UI.Init();
    
    // create main
    Main main = Resources.Load("Core/Main", typeof(Main)) as Main;
    if(!main)
      return;
    m_main = GameObject.Instantiate(main) as Main;
    if(!m_main)
      return;
    
    // mark it dont destroy on load
    DontDestroyOnLoad(m_main);
    m_main.name = "@main";
    
    SetState(State.ShowjalroDexLogo);
  }
  
  /// <summary>
  /// Init application core part (project-specific)
  /// </summary>
  /// <remarks>
  /// This method MUST be called before some project-specific access is made (such as account, ads, etc)
  /// </remarks>
  static void InitializeCore()
  {
    if(m_state != State.DisplayjalroDexLogo || m_initialized)
      return;

    // prepare initial data
    InitData data = new InitData();
    {
      data.bundleVersion = "2.2.0";
      
      // set low quality flag
      data.lowQuality = CheckQuality();
    }
    
    // initialize core
    InitializeCore(data);

    // reset reward manager
    RewardManager.Reset();
    
    // initialize in-app purchase
    m_inApp.Init();
    
    // initialize game server engine
    GameServer_Azure.Init(SERVER_API_NAME);
    GameServerHelper.SendGameData(true);
    
    // add unity event reporting
    Stat_AddSystem(new UnityStat());

    // initialize Facebook engine
    dr.Facebook.Init();
    m_facebookPassport = ~dr.Facebook.passport;
    AddFacebookStats();

    // initialize scores
    m_scores.Init();
    m_opponents.Init();
    
    // initialize multiplayer
    Multiplayer.Init();
    
    // initialize notification center
    NotificationCenter.Init();
    
    // initialize add manager
    AdManager.Init();
    AdManager.SetExperience(account.mission.rank);
    
    // send checked install stat event
    Stat_SendCheckedInstall();
    
    // initialize sharing
    Share.Init();
    
    // init the sale manager
    SaleManager.Init();
    
    // app initialized now
    m_initialized = true;
    AdManager.LoadAppLaunch();
    
    SetState(State.StartGame);
  }
  
  /// <summary>
  /// Add facebook-dependent stats
  /// </summary>
  static void AddFacebookStats()
  {
    if(m_facebookStatsAdded || !dr.Facebook.initialized)
      return;
    
    m_facebookStatsAdded = true;

    m_facebookStat.Init();
    Stat_AddSystem(m_facebookStat);
  }
  
  /// <summary>
  /// Current LevelState instance - for menus that shows progress info
  /// </summary>
  public static LevelStates LStates { get { return (m_gameData != null) ? m_gameData.levelStates : null; } } // current game level states
  public static LevelDesc currentLevel { get { return (m_gameData != null) ? m_gameData.levelInstance : null; } } // current level object
  public static GameObject sectorPrefabsObject { get { return (m_gameData != null) ? m_gameData.sectorPrefabs : null; } } // sector prefabs holder
  public static LevelDesc currentLevelPrefab {get { return (m_gameData != null) ? m_gameData.levelPrefab : null; }} // current level prefab

  // current level data
  public static EnemyManager enemies { get { return (m_gameData != null) ? m_gameData.enemyManager : null; } } // current enemy manager

  /// <summary>
  /// Application is on menu
  /// </summary>
  public static bool onMenu { get { return m_state == State.Menu; } }
  
  /// <summary>
  /// Scores
  /// </summary>
  public static Scores scores { get { return m_scores; } }
  
  /// <summary>
  /// Opponents
  /// </summary>
  public static Opponents opponents { get { return m_opponents; } }
  
  /// <summary>
  /// In-app purchases
  /// </summary>
  public static InAppPurchase_Unity InApp { get { return m_inApp; } }
  
  /// <summary>
  /// Unread news count
  /// </summary>
  public static int unreadNewsCount { get { return m_unreadNewsCount; } }

  /// <summary>
  /// Unread facebook post count
  /// </summary>
  public static int unreadFacebookCount { get { return m_unreadFacebookCount; } }

  /// <summary>
  /// Application has internet access (used to check whether we can show 'internet not available' error)
  /// </summary>
  public static bool hasInternetConnection {
    get {
      return m_inApp.hasProductList;
    }
  }

  /// <summary>
  /// Back button (Esc key) has been pressed this frame
  /// </summary>
  public static bool backButtonPressed { get { return m_backButtonPressed; } }

  /// <summary>
  /// Real delta time limited by the maximum wait skip delta
  /// </summary>
  public static float waitDeltaTime {
    get {
      float dt = realDeltaTime;
      return dt < dr.Constants.maxWaitSkipDT ? dt : dr.Constants.maxWaitSkipDT;
    }
  }
  
  /// <summary>
  /// Development build flag
  /// </summary>
  public static bool devBuild { get { return DEV_BUILD; } }

  /// <summary>
  /// Reset unread news (when menu shows news)
  /// </summary>
  public static void ResetUnreadNews()
  {
    Account.Settings set = account.settings;
    set.readNewsCount = m_currentNewsCount;
    account.settings = set;
    account.SaveSettings();
    m_unreadNewsCount = 0;
  }

  /// <summary>
  /// Reset unread facebook posts (when menu facebook posts)
  /// </summary>
  public static void ResetUnreadFacebook()
  {
    Account.Settings set = account.settings;
    set.readFacebookCount = m_currentFacebookCount;
    account.settings = set;
    account.SaveSettings();
    m_unreadFacebookCount = 0;
  }
  
  /// <summary>
  /// Reload application data
  /// </summary>
  public static bool Reload(string data)
  {
    // reload core data
    if(!dri.App.Reload(data))
      return false;
    
    AdManager.SetExperience(account.mission.rank);

    // reset rewards
    RewardManager.Reset();

    // reinit Multiplayer
    Multiplayer.Reset();
    
    // reinit scores
    m_scores = new Scores();
    m_scores.Init();
    if(dr.Facebook.hasPlayer)
    {
      m_scores.SetPlayerData(dr.Facebook.player.name);
    }
    m_opponents = new Opponents();
    m_opponents.Init();
    
    // reset news
    Account.Settings set = account.settings;
    m_currentNewsCount = set.readNewsCount;
    m_currentFacebookCount = set.readFacebookCount;
    m_unreadNewsCount = 0;
    m_unreadFacebookCount = 0;
    return true;
  }
  
  /// <summary>
  /// Begining frame
  /// </summary>
  public static void OnBeginFrame()
  {
    // advance frame number
    ++m_stateFrameNumber;
    
    // process data
    dri.App.OnBeginFrame();
    
    // update back button flag
    m_backButtonPressed = Input.GetKeyDown(KeyCode.Escape);
    
    if(m_newsReader != null && m_newsReader.isDone)
    {
      if(m_newsReader.error != null)
      {
        m_newsReader = null;
      }
      else
      {
        if(!m_adsParamsSet)
        {
          m_adsParamsSet = true;
          AdManager.SetAdsParams(m_newsReader.text);
        }
        if(dri.App.account != null) // [HACK] there should be an event mechanism or better checking
        {
          try
          {
            ParseDRData(m_newsReader.text);
          }
          catch(Exception)
          {
          }
          m_newsReader = null;
        }
      }
    }
    
    switch(m_state)
    {
    case State.Initial: break;
    case State.WaitForStartup:
    {
      // initialize core
      InitializeCore();
      break;
    }
    case State.CoreInitialized:
    {
      if(m_stateFrameNumber > LOADING_SKIP_FRAMES)
      {
        // show company logo
        SetState(State.ShowjalroDexLogo);
      }
      break;
    }
    case State.ShowjalroDexLogo:
    {
      // create overlay
      if(!m_overlay)
      {
        if(!CreateOverlay())
        {
          InitializeCore();
          break;
        }
      }
      m_overlay.SetOpaque();
      m_overlay.Pause();
      CreatejalroDexLoading();
      SetState(State.DisplayjalroDexLogo);
      break;
    }
    case State.DisplayjalroDexLogo:
    {
      if(!m_overlay)
      {
        InitializeCore();
        break;
      }
      
      // update progress bar
      m_overlay.ManualUpdate();
      m_overlay.Unpause();
      
      // has it been overlay faded?
      if(m_overlay.complete && !onTimeSynk)
      {
        // destroy overlay
        DestroyOverlay();
        
        InitializeCore();
      }
      break;
    }
    case State.StartGame:
    {
      // check reasons to load intro video or tutorial (or other incidents)
      Account.Settings set = account.settings;
      bool startGame = false;
      if(m_overlay == null)
      {
        // [HACK] force 3 second load of loading
        if(realTime <= (m_stateStartTime + LOGO_SHOW_TIME))
        {
          startGame = false;
        }
        else
        {
          // create 'play' overlay
          if(!CreateOverlay())
          {
            // hack: it didn't create overlay
            startGame = true;
          }
        }
      }
      
      if(m_overlay != null)
      {
        // update it
        m_overlay.ManualUpdate();
        if(m_overlay.opaque)
          startGame = true;
      }
      
      // hack to prevent startup overlay
      if(startGame)
      {
        // destroy startup loading
        DestroyLoading();
        
        // check account for intro
        if(!set.introShown)
        {
          // pause overlay
          if(m_overlay != null)
            m_overlay.Pause();
          
          StartIntro(false);
        }
        else
        // check account for tutorial
        if(!set.tutorialShown)
        {
          // pause overlay
          if(m_overlay != null)
            m_overlay.Pause();

          // show tutorial loading
          AdManager.LoadTutorialStart();
          StartTutorial(false);
        }
        else
        {
          // pause overlay
          if(m_overlay != null)
            m_overlay.Pause();
          
          // start main menu
          LoadMainMenu(DR_Menu.MenuScreen.Main, null, false);
        }
      }
      
      break;
    }
    case State.SceneLoading_Cleanup:
    {
      // wait until cleanup 'empty' scene started
      if((m_stateParams.loadedScene == "empty") && (m_stateFrameNumber > LOADING_SKIP_FRAMES))
      {
        // done: start loading scene
        SetState(State.SceneLoading_Scene);
      }
      break;
    }
    case State.SceneLoading_Scene:
    {
      // wait until necessary scene has been loaded
      if(m_stateParams.loadedScene == m_stateParams.loadScene)
      {
        // done: switch to resultant state
        SetState(m_stateParams.stateOnSceneLoad);
      }
      break;
    }
    case State.Menu:
    {
      // hack: destroy loading first
      if(m_loading != null)
      {
        DestroyLoading();
      }
      
      if(m_overlay != null)
      {
        m_overlay.ManualUpdate();
        m_overlay.Unpause();
        if(m_overlay.complete)
        {
          DestroyOverlay();
        }
      }
      
      // time pause
      if(!onTimeSynk)
      {
        if(m_stateParams.menu != null)
          m_stateParams.menu.ManualUpdate();
        NotificationCenter.ManualUpdate();
      }
      break;
    }
    case State.Intro:
    {
      DestroyLoading();
      DestroyOverlay();
      break;
    }
    case State.LoadGameLevel:
    {
      // wait until cleanup 'empty' scene started
      if(m_stateParams.loadedScene == "empty")
      {
        // done: start loading game level sectors
        SetState(State.LoadSectorPrefabs);
      }
      break;
    }
    case State.LoadSectorPrefabs:
    {
      // wait until necessary scene has been loaded
      if(SceneManager.GetActiveScene().IsValid())
      {
        if(SceneManager.GetActiveScene().name == m_stateParams.sectorPrefabsScene)
        {
          SetState(State.Game);
        }
      }
      break;
    }
    case State.Game:
    {
      if(m_stateFrameNumber > LOADING_SKIP_FRAMES)
      {
        // hack: destroy loading first
        if(m_loading != null)
        {
          DestroyLoading();
        }
        if(m_overlay != null)
        {
          DestroyOverlay();
        }
      }

      if(m_gameData.restart)
      { // game is restarting
        m_gameData.restart = false;
        m_gameData.levelStates = new LevelStates();
        m_gameData.levelInstance.Restart();
        PlayGameMusic(0);
      }
      else
      if(Sound.musicEnabled && !Sound.isMusicPlaying)
      {
        PlayGameMusic(Constants.musicCrossfadeDuration);
      }
      
      if(!onTimeSynk)
        m_gameData.levelInstance.ManualUpdate();
      break;
    }
    }
  }
  
  /// <summary>
  /// Ending frame
  /// </summary>
  public static void OnEndFrame()
  {
    // update loading
    if(m_loading != null)
      m_loading.ManualUpdate();
    
    // [HACK] add Facebook social provider when it appears
    if(!m_facebookStatsAdded)
    {
      AddFacebookStats();
    }
    
    // update facebook
    dr.Facebook.ManualUpdate();
    
    // check for facebook stuff
    if(dr.Facebook.passport != m_facebookPassport)
    {
      if(dr.Facebook.hasPlayer)
      {
        m_scores.SetPlayerData(dr.Facebook.player.name);
        App.prefs.SetFacebookID(dr.Facebook.player.id);
      }
      if(dr.Facebook.hasFriendList)
      {
        GameServer_Azure.SetOpponents(dr.Facebook.friendIDs);
        if(dr.Facebook.connected)
        {
          GameServer_Azure.SetAuth("facebook", dr.Facebook.accessToken);
        }
      }
      
      m_facebookPassport = dr.Facebook.passport;
    }
    
    // update scores update
    m_opponents.ManualUpdate();

    // update Multiplayer
    Multiplayer.ManualUpdate();
    
    // update Game server
    GameServer_Azure.ManualUpdate();
    
    // update add manager
    AdManager.ManualUpdate();
    
    // check special states
    if(m_stateParams.loadGameLevel != null)
    { // start loading level
      SetState(State.LoadGameLevel);
    }
    
    // check for deferred state
    if(m_newState != m_state)
    {
      DoSetState(m_newState);
      m_newState = m_state;
    }
    
    // finalize data
    dri.App.OnEndFrame();
  }
  
  // called when level was loaded
  public static void OnLevelWasLoaded(Scene scene)
  {
    // verify state keeper
    if(m_main == null)
    {
      Error("App::OnLevelWasLoaded: App has not been initialized");
      return;
    }
    
    // check that we do not load registered scene twice
    if(m_stateParams.loadedScene.Length > 0)
    {
      Error("loaded scene is not emtpy. " + m_stateParams.loadedScene);
    }
    
    // just push scene info
    m_stateParams.loadedScene = SceneManager.GetActiveScene().name;
    
    // collect garbage after scene loading
    CollectGarbage();
  }

  public static void OnApplicationPause(bool pause)
  {
    // ignore this event until app is initialzied
    if(!m_initialized) return;
    
    // process stuff
    dri.App.OnApplicationPause(pause);

    // pass notification to notification center
    NotificationCenter.OnPause(pause);
    
    // pass notification to ad manager
    AdManager.OnPause(pause);
    
    // don't show ad when purchase is in progress or no purchase, but it is going to process, including social authentification
    if(!InAppPurchase.onBuyProduct && !dr.Facebook.connecting)
    {
      AdManager.LoadAppResume();
    }

    if(pause)
    {
      // send game progress to game server if it changes
      if(GameServerHelper.lastSentVersion < prefs.versionCounter)
      {
        GameServerHelper.SendGameData(false);
      }
      
      // pass this event to Game server to process stuff
      GameServer_Azure.OnPause(pause);
    }
    else
    {
      // activation timer
      GameServerHelper.DropConnectionTimer();
      GameServerHelper.SendGameData(false);

      // pass this event to Game server to process stuff
      GameServer_Azure.OnPause(pause);

      if(m_state == State.Game)
      {
        m_gameData.levelInstance.OnAppPause();
      }
    }
  }
  
  public static void OnApplicationQuit()
  {
    // [IOS_FIX]
    m_inApp.OnApplicationQuit();
    
    dri.App.OnApplicationQuit();
  }

  //--------------------------------------------------
  // AUTHENTICATION
  
  /// <summary>
  /// Perform social authentication
  /// </summary>
  public static void AuthenticateSocial()
  {
    dri.App.AuthenticateSocial();
  }
  
  //-------------------------------------------------
  // STATES (only states invoked from other scripts (see State))
  
  /// <summary>
  /// Start menu
  /// </summary>
  public static void LoadMainMenu(DR_Menu.MenuScreen screen = DR_Menu.MenuScreen.Main, object param = null, bool showLoading = true)
  {
    // already started
    if(!initialized)
      return;
    
    if(m_state == State.Menu)
    { // already on menu
      if(m_stateParams.menu != null)
        m_stateParams.menu.ShowScreen(screen, param);
    }
    else
    {
      // set this menu as delayed state
      m_stateParams.menuScreen = screen;
      m_stateParams.menuParam = param;
      LoadScene("menu", State.Menu);
      if(!showLoading) m_stateParams.sceneLoading = StateParams.SceneLoadingType.NoLoading;
    }
  }

  /// <summary>
  /// Restart current game level
  /// </summary>
  public static void RestartCurrentGameLevel()
  {
    // do not restart from menu
    if(m_state != State.Game)
      return;

    m_gameData.restart = true;
  }
  
  /// <summary>
  /// Start game level
  /// </summary>
  public static void StartGameLevel(LevelDesc level)
  {
    if(!level || (m_state != State.Menu && m_state != State.Intro))
      return;
    
    // set this menu as delayed state
    m_stateParams.loadGameLevel = level;
    m_stateParams.showLevelLoading = true;
  }
  
  /// <summary>
  /// Start intro video
  /// </summary>
  public static void StartIntro(bool showLoading)
  {
    // already started
    if(!initialized)
      return;
      
    LoadScene("intro", State.Intro);
    m_stateParams.sceneLoading = showLoading ? StateParams.SceneLoadingType.Animated : StateParams.SceneLoadingType.NoLoading;
  }

  /// <summary>
  /// Start tutorial
  /// </summary>
  public static void StartTutorial(bool showLoading)
  {
    m_stateParams.loadGameLevel = GetTutorialLevel();
    m_stateParams.showLevelLoading = false;
    m_stateParams.sceneLoading = showLoading ? StateParams.SceneLoadingType.Animated : StateParams.SceneLoadingType.Static;
  }
  
  /// <summary>
  /// Stop music
  /// </summary>
  public static void StopMusic()
  {
    dri.App.StopMusic();
  }
  
  /// <summary>
  /// Collect garbage
  /// </summary>
  public static void DoCollectGarbage()
  {
    CollectGarbage();
  }

  //--------------------------------------------------
  /// <summary>
  /// True if app has been started (has left the initial state)
  /// </summary>
  static bool initialized { get { return m_state != State.Initial; } }
  
  /// <summary>
  /// Destroy all sectors that is not used by game level except skipSector
  /// </summary>
  static void DestroySectorPrefabs(string skipSector)
  {
    // verify prefabs object
    if(!m_gameData.sectorPrefabs)
      return;
    
    // prepare list to destroy
    List<GameObject> list = new List<GameObject>();
    
    // check each object
    foreach(Transform child in m_gameData.sectorPrefabs.transform)
    {
      // verify child
      if(!child)
        continue;

      // get object
      GameObject sector = child.gameObject;
      
      // check if this sector is in use
      SectorPrepared sp = sector.GetComponent<SectorPrepared>();
      if(sp != null && sp.inUse)
        continue;

      // skip sector
      if(sector.name == skipSector)
        continue;

      // remove this sector
      list.Add(sector);
    }
    
    // destroy all selected sectors
    foreach(GameObject sector in list)
    {
      DestroyImmediate(sector);
    }
    
    // make garbage collection
    CollectGarbage();
  }

  /// <summary>
  /// Set new state
  /// </summary>
  static void SetState(State state)
  {
    // no changes
    if(state == m_state)
    {
      Error("state " + state + " has been already set");
      return;
    }
    
    // delay this state
    m_newState = state;
  }
  
  /// <summary>
  /// Do set new state with appropriate code to destroy or construct resources
  /// </summary>
  static void DoSetState(State state)
  {
    // no changes
    if(state == m_state)
    {
      Error("state " + state + " has been already set");
      return;
    }
    
    // destroy resources
    switch(m_state)
    {
    case State.SceneLoading_Cleanup:
    {
      break;
    }
    case State.Menu:
    {
      // destroy overlay
      DestroyOverlay();
      
      // destroy the menu
      if(m_stateParams.menu != null)
      {
        DestroyImmediate(m_stateParams.menu.gameObject);
        m_stateParams.menu = null;
      }
      break;
    }
    case State.SceneLoading_Scene:
    {
      m_stateParams.loadScene = string.Empty;
      m_stateParams.stateOnSceneLoad = State.Invalid;
      m_stateParams.sceneLoading = StateParams.SceneLoadingType.NoLoading;
      break;
    }
    case State.LoadSectorPrefabs:
    {
      m_stateParams.sectorPrefabsScene = string.Empty;
      break;
    }
    case State.Game:
    {
      // [HACK] destroy current level
      m_gameData.levelInstance.ManualDestroy();
      DestroyImmediate(m_gameData.levelInstance.gameObject);
      
      // [HACK]
      m_gameData = null;
      break;
    }
    }
    
    // construct new resources
    switch(state)
    {
    case State.SceneLoading_Cleanup:
    {
      // create loading
      CreateLoading(m_stateParams.sceneLoading);

      // load cleanup level
      LoadCleanupLevel();
      break;
    }
    case State.SceneLoading_Scene:
    {
      // load target scene
      SceneManager.LoadSceneAsync(m_stateParams.loadScene);
      break;
    }
    case State.Menu:
    {
      // fill menu structure
      m_stateParams.menu = FindObjectOfType(typeof(DR_Menu)) as DR_Menu;
      if(m_stateParams.menu != null)
      {
        m_stateParams.menu.Init(m_stateParams.menuScreen, m_stateParams.menuParam);
        if(!m_sosialAuthenticated)
        {
          m_stateParams.menu.AuthenticateSocial();
          m_sosialAuthenticated = true;
        }
      }
      m_stateParams.menuParam = null;
      break;
    }
    case State.Intro:
    {
      break;
    }
    case State.LoadGameLevel:
    {
      // setup temp loading level
      m_stateParams.loadingGameLevel = m_stateParams.loadGameLevel;
      m_stateParams.loadGameLevel = null;
      
      // load cleanup level
      LoadCleanupLevel();
      
      // create loading
      if(m_stateParams.showLevelLoading)
      {
        CreateLevelLoading(m_stateParams.loadingGameLevel);
      }
      else
      {
        CreateLoading(m_stateParams.sceneLoading);
      }
      break;
    }
    case State.LoadSectorPrefabs:
    {
      // verify loading level
      if(!m_stateParams.loadingGameLevel)
        return;
      GeneratedLevel gl = m_stateParams.loadingGameLevel._GeneratedLevel;
      if(!gl)
        return;
      
      // select target sector asset
      string sectorPrefabsScene = string.Empty;
      switch(gl._Scene)
      {
      case GeneratedLevel.Scene.City_Night:
        sectorPrefabsScene = "scene_sectors_loc1";
        break;
      case GeneratedLevel.Scene.City_Day:
        sectorPrefabsScene = "scene_sectors_loc2";
        break;
      case GeneratedLevel.Scene.Overpass:
        sectorPrefabsScene = "scene_sectors_loc3";
        break;
      case GeneratedLevel.Scene.Park:
        sectorPrefabsScene = "scene_sectors_loc4_park";
        break;
      case GeneratedLevel.Scene.Canalization:
        sectorPrefabsScene = "scene_sectors_loc5_canalisation";
        break;
      case GeneratedLevel.Scene.Roofs:
        sectorPrefabsScene = "scene_sectors_loc6_daily";
        break;
      case GeneratedLevel.Scene.NightRoad:
        sectorPrefabsScene = "scene_sectors_loc7_night_road";
        break;
      case GeneratedLevel.Scene.Dump:
        sectorPrefabsScene = "scene_sectors_loc8_dump";
        break;
      case GeneratedLevel.Scene.Tutorial:
        sectorPrefabsScene = "scene_sectors_tutorial";
        break;
      default:
        return;
      }
      
      // load target level
      SceneManager.LoadSceneAsync(sectorPrefabsScene);
      m_stateParams.sectorPrefabsScene = sectorPrefabsScene;
      break;
    }
    case State.Game:
    {
      // create game data
      m_gameData = new GameData();
      
      // create enemy manager
      m_gameData.enemyManager = new EnemyManager();
      
      // create default states (basic pick-ups) and reset it
      m_gameData.levelStates = new LevelStates();

      // prepare sector assets
      m_gameData.sectorPrefabs = PrepareSectorPrefabs();
      
      // save name of current level prefab
      m_gameData.levelPrefab = m_stateParams.loadingGameLevel;

      // activate instance
      m_gameData.levelInstance = Instantiate(m_gameData.levelPrefab) as LevelDesc;
      m_gameData.levelInstance.Init();
      
      // destroy unnecessary sectors
      string keepSectorName = string.Empty;
      if(m_gameData.levelInstance._GeneratedLevel && m_gameData.levelInstance._GeneratedLevel._StartSector)
      {
        keepSectorName = m_gameData.levelInstance._GeneratedLevel._StartSector.name;
      }
      DestroySectorPrefabs(keepSectorName);
      
      // play game music
      PlayGameMusic(Constants.musicCrossfadeDuration);
      break;
    }
    }
    
    // set new state
    m_stateParams.loadedScene = string.Empty;
    m_state = state;
    m_stateFrameNumber = 0;
    m_stateStartTime = realTime;
  }
  
  static void LoadScene(string sceneName, State stateOnLoad)
  {
    // no scene
    if(sceneName.Length <= 0)
      return;
    
    // open loading gate
    m_stateParams.loadScene = sceneName; // scene to load
    m_stateParams.stateOnSceneLoad = stateOnLoad; // state after loading
    m_stateParams.sceneLoading = StateParams.SceneLoadingType.Animated; // default loading type
    
    // first need to cleanup scene
    SetState(State.SceneLoading_Cleanup);
  }
  
  /// <summary>
  /// Load cleanup level
  /// </summary>
  static void LoadCleanupLevel()
  {
    // load the cleanup scene on background
    SceneManager.LoadSceneAsync("empty");
  }
  
  /// <summary>
  /// Create loading (on demand)
  /// </summary>
  static void CreatejalroDexLoading()
  {
    CreateLevelLoading("Loading/Loading_jalroDex");
  }
  
  /// <summary>
  /// Create loading (on demand)
  /// </summary>
  static void CreateStartupLoading(string resource)
  {
    // destroy existing loading
    DestroyLoading();
    
    while(true)
    {
      Inspector_Loading_Startup il = Resources.Load<Inspector_Loading_Startup>(resource);
      if(il == null) break;

      Loading_Startup ld = new Loading_Startup();
      ld.Init(il._StartupLoading);
      m_loading = ld;
      return;
    }
    
    DestroyLoading();
  }
  
  /// <summary>
  /// Create loading (on demand)
  /// </summary>
  static void CreateLevelLoading(string path)
  {
    // destroy existing loading
    DestroyLoading();
    
    // load asset
    Inspector_Loading_Level il = Resources.Load<Inspector_Loading_Level>(path);
    if(il == null)
      return;

    // create loading definition
    Loading_Level ld = new Loading_Level();
    ld.Init(il._LevelLoading, null);
    m_loading = ld;
  }
  
  /// <summary>
  /// Create scene loading (on demand)
  /// </summary>
  static void CreateLoading(StateParams.SceneLoadingType type)
  {
    switch(type)
    {
    case StateParams.SceneLoadingType.Animated:
    {
      CreateLevelLoading("Loading/Loading_Default");
      break;
    }
    case StateParams.SceneLoadingType.Static:
    {
      CreateLevelLoading("Loading/Loading_Static");
      StartActivityIndicator();
      break;
    }
    }
  }
  
  /// <summary>
  /// Create scene loading (on demand)
  /// </summary>
  static void CreateLevelLoading(LevelDesc level)
  {
    // destroy existing loading
    DestroyLoading();
    
    // load asset
    Inspector_Loading_Level il = Resources.Load("Loading/Loading_Level", typeof(Inspector_Loading_Level)) as Inspector_Loading_Level;
    if(il == null)
      return;

    // create loading definition
    Loading_Level ld = new Loading_Level();
    ld.Init(il._LevelLoading, level);
    m_loading = ld;
    
    // [HACK] activity indicator for first game level display
    if(m_firstGameLevelLoad)
    {
      m_firstGameLevelLoad = false;
      StartActivityIndicator();
    }
  }
  
  /// <summary>
  /// Destroy level loading
  /// </summary>
  static void DestroyLoading()
  {
    // not loading
    if(m_loading == null)
      return;
    
    // destroy loading
    m_loading.ManualDestroy();
    m_loading = null;
    
    Handheld.StopActivityIndicator();
  }
  
  /// <summary>
  /// Create overlay
  /// </summary>
  static bool CreateOverlay()
  {
    // destroy overlay
    DestroyOverlay();
    
    // load overlay definition
    FadedOverlay fade = Resources.Load("Loading/DefaultFade", typeof(FadedOverlay)) as FadedOverlay;
    if(fade == null)
      return false;

    // create overlay
    m_overlay = Instantiate(fade) as FadedOverlay;
    return m_overlay != null;
  }
  
  /// <summary>
  /// Destory overlay
  /// </summary>
  static void DestroyOverlay()
  {
    // not loading
    if(!m_overlay)
      return;
    
    // destroy loading
    DestroyImmediate(m_overlay.gameObject);
    m_overlay = null;
  }
  
  /// <summary>
  /// Start activity indicator
  /// </summary>
  static void StartActivityIndicator()
  {
    #if UNITY_ANDROID
    Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedSmall);
    #else
    Handheld.SetActivityIndicatorStyle(UnityEngine.iOS.ActivityIndicatorStyle.WhiteLarge);
    #endif
    Handheld.StartActivityIndicator();
  }
  
  /// <summary>
  /// Get tutorial level
  /// </summary>
  static LevelDesc GetTutorialLevel()
  {
    if(!dri.App.globalParams._Tutorial._Level)
      return null;
    
    return dri.App.globalParams._Tutorial._Level.GetComponent<LevelDesc>();
  }
  
  /// <summary>
  /// Check device quality (low quality flag)
  /// </summary>
  static bool CheckQuality()
  {
    return false;
  }
  

  /// <summary>
  /// Parse jalrodex metadata
  /// </summary>
  static void ParseDRData(string data)
  {
    if(string.IsNullOrEmpty(data))
      return;
    
    // parse news
    JsonData js = JsonData.ParseJson(data);
    if(!(bool)js || !js.isObject) return;
    JsonData section;
    if(js.GetObject("news", out section))
    {
      Account.Settings s = account.settings;
      
      int count;
      if(section.GetInt("news", out count))
      {
        // verify count
        if(count < 0) count = 0;
        
        // check read count
        if(s.readNewsCount > count)
        {
          s.readNewsCount = count;
          account.settings = s;
        }
        m_currentNewsCount = count;
        m_unreadNewsCount = count - s.readNewsCount;
      }
      
      // parse facebook posts
      if(section.GetInt("facebook", out count))
      {
        // verify count
        if(count < 0) count = 0;
        
        // check read count
        if(s.readFacebookCount > count)
        {
          s.readFacebookCount = count;
          account.settings = s;
        }
        m_currentFacebookCount = count;
        m_unreadFacebookCount = count - s.readFacebookCount;
      }
    }
    
    // get iaps version
    int iapsVersion;
    if(js.GetInt("iapsVersion", out iapsVersion))
    {
      SaleManager.SetIapsVersion(iapsVersion);
    }
    
    // get iaps section
    JsonData iapSection;
    if(js.GetArray("iaps", out iapSection))
    {
      foreach(JsonValue jv in iapSection.GetArrayEnumerator())
      {
        // get item object
        JsonData json = jv.GetData();
        if(!(bool)json || !json.isObject)
          continue;
        
        string itemId = string.Empty;
        int itemDiscount = 0, itemPrice = 0;
        if(!json.GetString("id", out itemId) || !json.GetInt("discount", out itemDiscount) || !json.GetInt("price", out itemPrice))
          continue;
        
        bool showInMM = false;
        json.GetBool("showInMM", out showInMM);
        
        SaleManager.SetItemPrice(itemId, itemDiscount, itemPrice, showInMM);
      }
    }
  }
  
  // current states
  static App.State m_state = State.Initial; // current state
  static App.State m_newState = State.Initial; // new state (for deferred set state)
  
  // state object
  class StateParams
  {
    public enum SceneLoadingType
    {
      NoLoading, // no loading
      Animated, // animated loading
      Static, // static loading (for startup)
    }
    
    public string loadedScene = string.Empty; // last loaded scene
    public string sectorPrefabsScene = string.Empty; // last loaded scene with game sector prefabs
    public LevelDesc loadGameLevel = null; // optional target game level instance
    public LevelDesc loadingGameLevel = null; // loading game level instance
    public bool showLevelLoading = false; // use level-dependent loading
    public DR_Menu menu = null; // external menu screen (menu is supposed to be destroyed when we leave menu screen)
    public DR_Menu.MenuScreen menuScreen = DR_Menu.MenuScreen.Main; // selected menu screen
    public object menuParam = null; // menu screen constructor parameter
    public string loadScene = string.Empty; // scene to load
    public State stateOnSceneLoad = State.Invalid; // state to set after scene loading
    public SceneLoadingType sceneLoading = SceneLoadingType.NoLoading; // loading mode
  }
  static StateParams m_stateParams = new StateParams(); // current state parameters

  static int m_stateFrameNumber = 0; // number of frame from the point state had been set
  static float m_stateStartTime = 0; // application time when current state had been set
  static Loading m_loading = null; // current loading (if exists)
  static bool m_firstGameLevelLoad = true; // first game level load flag (for activity indicator)
  static FadedOverlay m_overlay = null; // overlay for overlapping other scene contents (used for app hasn't been initialized yet)
  static Main m_main = null; // main object
  static bool m_sosialAuthenticated = false; // social is authenticated
  static bool m_adsParamsSet = false; // ads parameters has been set

  static bool m_facebookStatsAdded = false; // facebook stats had been added
  static InAppPurchase_Unity m_inApp = new InAppPurchase_Unity(); // in-app purchase module
  
  class GameData
  {
    // game data
    public LevelDesc levelPrefab = null; // level prefab
    public GameObject sectorPrefabs = null; // level prefabs object (sector assets holder)
    public LevelDesc levelInstance = null; // currently played game level
    public LevelStates levelStates = null; // current game level states
    public EnemyManager enemyManager = null; // current enemy manager
    
    public bool restart = false; // restarting current game level
  }
  static GameData m_gameData = null;

  static pellavel.stat.Facebook m_facebookStat = new pellavel.stat.Facebook(); // facebook stat
  static int m_facebookPassport = 0; // facebook passport (whater it is connected and logged in)
  static Scores m_scores = new Scores(); // scores
  static Opponents m_opponents = new Opponents(); // opponents
  static int m_unreadNewsCount = 0; // count of unread news
  static int m_currentNewsCount = 0; // current count of news
  static int m_unreadFacebookCount = 0; // count of unread facebook posts
  static int m_currentFacebookCount = 0; // current count of facebook posts
  static bool m_backButtonPressed = false; // back button pressed this frame
  static bool m_initialized = false; // app is initialized now

  // application states
  enum State
  {
    Initial,
    WaitForStartup,
    CoreInitialized,
    ShowjalroDexLogo,
    DisplayjalroDexLogo,
    StartGame,
    Intro,
    Menu,
    LoadGameLevel,
    LoadSectorPrefabs,
    Game,
    SceneLoading_Cleanup,
    SceneLoading_Scene,
    Invalid,
  }
}
