/*
 * Boots and drives the game from one object that persists across scenes. Start picks Steam-backed
 * or PlayerPrefs-backed storage, achievements and language sources, builds the save, checkpoint,
 * unlock and settings subsystems, and then creates the menu and game states that depend on them.
 * The first Update finishes startup: it hands queued gameplay-started callbacks to GameState and
 * picks the initial state from what the loaded scene contains. After that, each frame fires
 * pending initialized callbacks once and ticks the state machine, loading view, save manager and
 * settings. When the user is lost, it clears the loaded save and switches back to state 10.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Dravotec;
using Dravotec.Achievements;
using UnityEngine.Audio;

namespace Dravotec.AV_Origin
{
    public class GameBehaviour : MonoBehaviour
    {
        public delegate void OnGameStarted(GameBehaviour gameBehaviour);

        /// <summary>
        /// Static, so listeners can subscribe before any instance exists; HandleLog raises it with
        /// a null sender for every message Unity reports once Awake has run.
        /// </summary>
        public static event EventHandler<LogEventArgs> logEvent;
        /// <summary>
        /// Raised from OnApplicationQuit with this component as the sender.
        /// </summary>
        public static event EventHandler<EventArgs> applicationQuitEvent;

        public const string gameObjectName = "Game";
        /// <summary>
        /// Serves both as the Resources path of the prefab that GetGameBehaviour loads and as the
        /// name given to the instantiated object.
        /// </summary>
        const string prefabResourceName = "Game";

        public GameInfo GameInfo { get; private set; }
        public SavegameManager<AVSaveGameTO> SavegameManager { get; private set; }
        public AVCheckpointManager CheckpointManager { get; private set; }
        public UnlockSerializer LevelUnlockSerializer { get; private set; }
        public AchievementProgressSerializer AchievementProgressSerializer { get; private set; }
        public LevelUnlocker LevelUnlocker { get; private set; }
        public UserSettings UserSettings { get; private set; }
        public ISettingManager SettingManager { get; private set; }
        public GameEventListener GameEventListener { get; private set; }
        public IGameEventsReporter GameEventsReporter { get; private set; }
        public IUserProvider UserProvider { get; private set; }
        public IDataStorageStrategy DataStorageStrategy { get; private set; }

        public LanguageSelector LanguageSelector { get; private set; }

        /// <summary>
        /// Compares by reference against the provider LocalizationManager reports.
        /// PreStateInitializeSubsystems hands LanguageSelector to LocalizationManager only when
        /// Steam is not initialized; with Steam it hands over a SteamLanguageProvider.
        /// </summary>
        public bool IsUsingLanguageSelector
        {
            get { return LanguageSelector == LocalizationManager.LanguageProvider; }
        }

        public MenuState MenuState { get; private set; }
        public GameState GameState { get; private set; }
        public LevelLoadViewController LevelLoadViewController { get; set; }
        public AudioMixerController AudioMixerController { get; private set; }
        public LanguageSelectorController LanguageSelectorController { get; private set; }

        //Inspector fields
        public GameVersion gameVersion;
        public ASyncLevelLoader levelLoader;
        public MessageBoxController messageBoxController;
        public InputController inputController;
        public LevelsBehaviour levelsBehaviour;
        public LoadingViewBehaviour loadingView;
        public DialogControllerBehaviour dialogController;
        public SavingHudBehaviour savingHudBehaviour;
        public CreditsBehaviour creditsBehaviour;
        public EventSystem eventSystem;
        public string menuLevelName;
        public AppSystemLanguageProvider systemLanguageProvider;
        public AudioMixer audioMixer;
        public ControllerLostDialogViewBehaviour controllerLostDialogView;
        public SpriteAtlas flagSpriteAtlas;

        public PCUserProvider pcUserProvider;
        public XboxOneSystemsManager xboxOneSystemsManager;
        public XboxOneConnectedStorageStrategy xboxOneConnectedStorageStrategy;
        public PS4SystemsManager ps4SystemsManager;
        public PS4DataStorageStrategy ps4DataStorageStrategy;
        public PS4DataStorageErrorHandler ps4DataStorageErrorHandler;

        private const string gameVersionKey = "Game_Version";
        private const string levelUnlocksSaveName = "Level_Unlocks";
        private const string savegameName = "AVAutoSave";
        private const string savegameTitle = "Game progression";

        //Members
        private AudioListener audioListener;

        private State.StateMachine stateMachine;
        public bool IsLoading
        {
            get
            {
                // Returns false until Start has built the state machine and while no state is
                // current, so callers may query it at any time.
                return stateMachine != null && stateMachine.CurrentState != null && stateMachine.CurrentState.IsLoading;
            }
        }

        /// <summary>
        /// Assigned only in GetGameBehaviour; once the game has started, the static subscribe and
        /// unsubscribe methods reach GameState through it.
        /// </summary>
        private static GameBehaviour gameBehaviour = null;

        /// <summary>
        /// Static and set on the first Update. It decides whether gameplay-started subscribers are
        /// queued here or passed straight to GameState. Nothing in this class sets it back to
        /// false.
        /// </summary>
        private static bool gameStarted = false;
        public static bool GameStarted
        {
            get { return gameStarted; }
        }

        /// <summary>
        /// Static, so it can still be read after the object is gone; OnDestroy sets it and Start
        /// clears it again.
        /// </summary>
        private static bool isDestroyed = false;
        public static bool IsDestroyed
        {
            get { return isDestroyed; }
        }

        /// <summary>
        /// Gameplay-started callbacks collected before the first Update; Initialize hands them all
        /// to GameState and then empties the list.
        /// </summary>
        private static List<GameStartedEventContainer> gameStateStartedEvents = new List<GameStartedEventContainer>();
        /// <summary>
        /// Pending initialized callbacks, kept sorted by ascending priority; each one is invoked on
        /// the next Update and then dropped.
        /// </summary>
        private static List<GameBehaviourInitializedEventContainer> gameBehaviourInitializedEvents = new List<GameBehaviourInitializedEventContainer>();
        /// <summary>
        /// A reusable snapshot, so callbacks can subscribe or unsubscribe while the pending list is
        /// being walked, without allocating a new list each frame.
        /// </summary>
        private List<GameBehaviourInitializedEventContainer> gameBehaviourInitializedEventsCache = new List<GameBehaviourInitializedEventContainer>();

        private void Awake()
        {
            // Hooking the log in Awake means that messages logged during other objects' Start
            // calls already reach logEvent.
            Application.logMessageReceived += HandleLog;
        }

        private static void HandleLog(string logString, string stackTrace, LogType type)
        {
            EventHelper.RaiseEvent(null, logEvent, new LogEventArgs(logString, stackTrace, type));
        }

        public static GameBehaviour GetGameBehaviour()
        {
            // The first call loads the prefab from Resources and instantiates it; later calls
            // return the cached component.
            if (gameBehaviour == null)
            {
                var go = Resources.Load(prefabResourceName, typeof(GameObject));
                GameObject gameGO = Instantiate(go) as GameObject;
                gameGO.name = prefabResourceName;
                gameBehaviour = gameGO.GetComponent<GameBehaviour>();
            }
            return gameBehaviour;
        }

        private void Start()
        {
            // Keeps this host alive across the scene loads the state machine performs, so the
            // statics above keep pointing at a live object.
            DontDestroyOnLoad(this);
            isDestroyed = false;
            inputController.HideCursor = true;
            InputCacher.AddInputProvider(new RewiredInputProvider("DefaultPlayer"));
            CleanOutOfDateCache(gameVersion.GetVersionInt());

            Debug.Log("Starting AV_Origin with version: " + gameVersion.GetVersionString());

            AVLocalization.LoadAllLocalizationCategories();
            // Must run before the states are built, because GameState and MenuState take GameInfo,
            // UserSettings, UserProvider and CheckpointManager, which are only assigned there.
            PreStateInitializeSubsystems();

            //Init StateMachine
            stateMachine = new State.StateMachine();

            GameState = new GameState(this,
                                      levelLoader,
                                      GameInfo,
                                      UserSettings,
                                      UserProvider);

            MenuState = new MenuState(this,
                                     levelLoader,
                                     GameState,
                                     GameInfo,
                                     CheckpointManager,
                                     menuLevelName);

            stateMachine.AddState(MenuState);
            stateMachine.AddState(GameState);

            stateMachine.AddState(new PreLoadingState());

            LevelLoadViewController = new LevelLoadViewController(stateMachine, CheckpointManager, loadingView);
            AudioMixerController = new AudioMixerController(audioMixer, UserSettings);
            LanguageSelectorController = new LanguageSelectorController(LanguageSelector, UserSettings.Language);
            LanguageSelectorController.SubscribeChanges();
            LanguageSelectorController.UpdateLanguage();
            savingHudBehaviour.Initialize(this);
        }

        void OnDestroy()
        {
            // The static flag is raised first. The null checks below cover a destroy that happens
            // before Start has assigned these controllers.
            isDestroyed = true;
            if (AudioMixerController != null)
            {
                AudioMixerController.Dispose();
            }
            if (SettingManager != null)
            {
                SettingManager.Dispose();
            }
        }

        private void CleanOutOfDateCache(int currentVersionInt)
        {
        }

        private void PreStateInitializeSubsystems()
        {
            GameInfo = new GameInfo();

            // LanguageSelector is built in both branches and always backs UserSettings, but it
            // becomes the LocalizationManager provider only in the non-Steam fallback.
            LanguageSelector = new LanguageSelector(systemLanguageProvider, LanguageSelectorConfiguration.CreateFromConfigFile("LanguageSelectorConfiguration", flagSpriteAtlas));

            // Use Standalone speciffic user provider
            IUserProvider userProvider;
            // Use localization speciffic language provider
            ILanguageProvider languageProvider;
            // Use standalone speciffic data storage strategy
            IDataStorageStrategy dataStorageStrategy;
            IAchievementManager achievementManager;
            IGameEventsReporter gameEventsReporter;

            // SteamManager.Initialized chooses the whole platform set at once. With Steam, saves
            // go to Steam Cloud and achievements to Steam; without it, saves fall back to
            // PlayerPrefs and achievements to a DummyAchievementManager. Both branches use the
            // Inspector-assigned PC user provider and a DummyEventsReporter.
            if (SteamManager.Initialized)
            {
                Debug.Log("Using Steam Cloud and Steam Achievements");
                userProvider = pcUserProvider;
                languageProvider = new SteamLanguageProvider("SteamLanguageMappings");
                dataStorageStrategy = new SteamCloudDataStorageStrategy();
                achievementManager = new SteamAchievementManager();
                gameEventsReporter = new DummyEventsReporter();
            }
            else
            {
                Debug.LogError("Failed to create SteamCloudDataStorageStrategy because Steam was not initialized, falling back to PlayerPrefsDataStorageStrategy");
                Debug.LogError("Failed to setup Steam Achievements, Steamworks not Initialized.");
                userProvider = pcUserProvider;
                languageProvider = LanguageSelector;
                dataStorageStrategy = new PlayerPrefsDataStorageStrategy();
                achievementManager = new DummyAchievementManager();
                gameEventsReporter = new DummyEventsReporter();
            }

            if (languageProvider == null)
            {
                throw new ArgumentNullException("languageProvider");
            }
            LocalizationManager.SetLanguageProvider(languageProvider);

            if (dataStorageStrategy == null)
            {
                throw new ArgumentNullException("dataStorageStrategy");
            }
            DataStorageStrategy = dataStorageStrategy;

            Dravotec.Achievements.Achievements.SetAchievementManager(achievementManager);

            GameEvents.SetGameEventsReporter(gameEventsReporter);

            GameEventListener = new GameEventListener();

            // The savegame is stored as JSON through the chosen storage strategy under the
            // AVAutoSave name, with Convert passed as the version converter alongside
            // AVSaveGameTO.CurrentSaveDataVersion.
            SavegameManager = new SavegameManager<AVSaveGameTO>(DataStorageStrategy, savegameName, savegameTitle, new JsonUtilityStorableData<AVSaveGameTO>(), AVSaveGameTO.CurrentSaveDataVersion, Convert);
            // A single failed save sets SavingDisabled; see SavegameManagerSavingCompletedEvent.
            SavegameManager.SavingCompletedEvent += SavegameManagerSavingCompletedEvent;
            CheckpointManager = new AVCheckpointManager(SavegameManager, this, GameInfo);

            LevelUnlockSerializer = new UnlockSerializer(SavegameManager, true);
            AchievementProgressSerializer = new AchievementProgressSerializer(SavegameManager, 3);
            // Registers each level by index, from 0 to NumberOfLevels - 1, with the unlock
            // serializer before LevelUnlocker is built. With zero levels, nothing is registered.
            for (int i = 0; i < levelsBehaviour.NumberOfLevels; i++)
            {
                LevelUnlockSerializer.AddUnlockable(levelsBehaviour.GetLevel(i));
            }
            LevelUnlocker = new LevelUnlocker(levelsBehaviour, levelLoader);

            // Settings share the storage strategy and save manager with the savegame, and a failed
            // settings save also disables saving.
            UserSettings = new UserSettings(DataStorageStrategy, LanguageSelector, SavegameManager);
            UserSettings.settingsSaveFailedEvent += UserSettingsSaveFailedEvent;

            SettingManager = new StandaloneSettingManager(UserSettings, dialogController);

            // pcUserProvider comes from the Inspector, so leaving it unassigned stops startup here
            // with an exception, after the subsystems above have already been built.
            if (userProvider == null)
            {
                throw new System.NullReferenceException("userProvider");
            }
            UserProvider = userProvider;
            // Subscribed before Boot, so a boot that completes synchronously inside Boot still
            // reaches the handler.
            UserProvider.BootCompletedEvent += UserProviderBootCompletedEvent;
            UserProvider.Boot();
        }

        private void UserProviderBootCompletedEvent(object sender, EventArgs e)
        {
            Debug.Log("UserProviderBootCompletedEvent");
            // One-shot: the handler removes itself and only then starts listening for login
            // requests, so user loss is handled only after boot has finished.
            UserProvider.BootCompletedEvent -= UserProviderBootCompletedEvent;
            UserProvider.RequestsUserLoginEvent += UserProviderUserLostEvent;
        }

        private void UserProviderUserLostEvent (object sender, EventArgs e)
        {
            Debug.Log ("UserProviderUserLostEvent");
            // Drops the loaded progress of the lost user before the menu asks for a new user.
            SavegameManager.ClearLoadedSavegame ();

            MenuState.RequestUser ();

            // If the menu is already loaded, nothing more is done. Otherwise the code switches to
            // state 10, the id Startup uses when a MenuBehaviour is present: at once, or, while
            // GameState is still loading, when its postDoneLoadingEvent fires.
            if (!MenuState.IsLoaded)
            {
                if (!GameState.IsLoading)
                {
                    stateMachine.SetState(10);
                }
                else
                {
                    Debug.Log("[UserProviderUserLostEvent] Game is loading, wait for scene to load");
                    GameState.postDoneLoadingEvent += OnWaitForSceneToLoadBackToMenu;
                }
            }
        }

        private void OnWaitForSceneToLoadBackToMenu (object sender, EventArgs e)
        {
            Debug.Log ("[UserProviderUserLostEvent] Game is done loading");
            // Removes itself so that a later load completion does not switch states again.
            GameState.postDoneLoadingEvent -= OnWaitForSceneToLoadBackToMenu;
            Debug.Log ("GameState.IsLoading = " + GameState.IsLoading + " GameState.IsLoaded = " + GameState.IsLoaded);
            Debug.Log ("MenuState.IsLoading = " + MenuState.IsLoading + " MenuState.IsLoaded = " + MenuState.IsLoaded);
            // Reload game and return to main menu
            stateMachine.SetState (10);
        }

        private void SavegameManagerSavingCompletedEvent (object sender, SavingCompletedEventArgs e)
        {
            // A failed save sets SavingDisabled, and nothing in this class clears it again.
            if(!e.Success)
            {
                Debug.Log("SavegameManagerSavingCompletedEvent: Saving set to disabled");
                SavegameManager.SavingDisabled = true;
            }
        }

        private void UserSettingsSaveFailedEvent (object sender, EventArgs e)
        {
            Debug.Log("UserSettingsSaveFailedEvent: Saving set to disabled");
            SavegameManager.SavingDisabled = true;
        }

        public static void SubscribeGameplayStartedEvent(OnGameStateStarted callback)
        {
            SubscribeGameplayStartedEvent(callback, GameStartPriorities.defaultPriority);
        }

        public static void SubscribeGameplayStartedEvent(OnGameStateStarted callback, GameStartPriority startPriority)
        {
            // Before the first Update, callbacks are queued here. Afterwards they go directly to
            // GameState through the instance stored by GetGameBehaviour.
            if (gameStarted)
            {
                gameBehaviour.GameState.AddGameStartedDelegate(new GameStartedEventContainer(callback, startPriority));
            }
            else
            {
                gameStateStartedEvents.Add(new GameStartedEventContainer(callback, startPriority));
            }
        }

        public static bool UnsubscribeGameplayStartedEvent(OnGameStateStarted callback)
        {
            // Mirrors the subscribe split. When nothing matches, Find returns null and Remove
            // returns false.
            if (gameStarted)
            {
                return gameBehaviour.GameState.RemoveGameStartedDelegate(callback);
            }

            // Only the first container holding this callback is removed.
            GameStartedEventContainer matchingEventContainer = gameStateStartedEvents.Find(container => container.GameStateStartedEvent == callback);
            return gameStateStartedEvents.Remove(matchingEventContainer);
        }

        public static void SubscribeGameBehaviourInitializedEvent(OnGameBehaviourInitialized callback)
        {
            SubscribeGameBehaviourInitializedEvent(callback, GameStartPriorities.defaultPriority);
        }

        public static void SubscribeGameBehaviourInitializedEvent(OnGameBehaviourInitialized callback, GameStartPriority startPriority)
        {
            gameBehaviourInitializedEvents.Add(new GameBehaviourInitializedEventContainer(callback, startPriority));
            // The list is sorted after every add, so callbacks fire in ascending priority order.
            // List.Sort is not stable, so callbacks with equal priorities may fire in any order.
            gameBehaviourInitializedEvents.Sort((x, y) => x.GameStartedEventPriority.CompareTo(y.GameStartedEventPriority));
        }

        public static bool UnsubscribeGameBehaviourInitializedEvent(OnGameBehaviourInitialized callback)
        {
            GameBehaviourInitializedEventContainer matchingEventContainer = gameBehaviourInitializedEvents.Find(container => container.GameBehaviourInitializedEvent == callback);
            return gameBehaviourInitializedEvents.Remove(matchingEventContainer);
        }

        private void Initialize()
        {
            // Set first, so that gameplay-started subscriptions made from here on go straight to
            // GameState instead of into the queue that is cleared below.
            gameStarted = true;

            gameStateStartedEvents.ForEach(delegate(GameStartedEventContainer evt)
            {
                GameState.AddGameStartedDelegate(evt);
            });
            gameStateStartedEvents.Clear();

            // An audio listener is needed in PS4 to be able to start checking online profile status
            audioListener = gameObject.GetComponent<AudioListener>();
            // Reuses an existing listener on this object or adds one. It starts disabled and is
            // switched on in Update only while loading and when no other listener is enabled.
            audioListener = (audioListener != null ? audioListener : gameObject.AddComponent<AudioListener>());
            audioListener.enabled = false;

            Startup();
        }

        /// <summary>
        /// Before any SaveGame or Checkpoints
        /// </summary>
        private void Startup()
        {
            // A scene with a MenuBehaviour selects state 10 even if it also holds a
            // GameplayBehaviour. A scene with neither leaves the state machine without a state
            // here.
            MenuBehaviour menuBehaviour = FindObjectOfType(typeof(MenuBehaviour)) as MenuBehaviour;
            GameplayBehaviour gameplayBehaviour = FindObjectOfType(typeof(GameplayBehaviour)) as GameplayBehaviour;

            if (menuBehaviour != null)
            {
                //Go To Menu
                stateMachine.SetState(10);
            }
            else if (gameplayBehaviour != null)
            {
                //Go To Gameplay
                stateMachine.SetState(20);
            }
        }

        private void Update()
        {
            // Start has run by the first Update, so the states that Initialize and Startup rely on
            // already exist.
            if(!gameStarted)
            {
                Initialize();
            }

            // Runs every frame, so a callback subscribed at any time is invoked on the next Update
            // and then removed.
            RaiseGameBehaviourInitializedEvents();

            AudioMixerController.OnUpdate();

            if (stateMachine != null)
            {
                stateMachine.Update();

                if (IsLoading)
                {
                    // Example: with the scene camera's listener and this one both enabled, two are
                    // found and this one is disabled. With none enabled, this one is enabled. Once
                    // disabled, this one is no longer counted, so a single enabled scene listener
                    // keeps it off.
                    AudioListener[] audioListeners = Array.FindAll(FindObjectsOfType<AudioListener>(), listener => listener.enabled);

                    // Disable this listener if there are other enabled listeners in the scene
                    audioListener.enabled = audioListeners.Length <= 0 || audioListeners.Length == 1 && audioListeners[0] == audioListener;
                }

                LevelLoadViewController.OnUpdate();

                // Save processing ticks only once the state machine exists, in the same branch as
                // the loading view.
                SavegameManager.Update();
            }

            SettingManager.OnUpdate();
            UpdateAction.Update();
        }

        private void RaiseGameBehaviourInitializedEvents()
        {
            // Takes a snapshot first, because callbacks may add or remove subscriptions while
            // running. Callbacks added now wait for the next frame; callbacks removed now are
            // still called this frame, because the snapshot holds them.
            gameBehaviourInitializedEventsCache.Clear();
            gameBehaviourInitializedEventsCache.AddRange(gameBehaviourInitializedEvents);

            for (int i = 0; i < gameBehaviourInitializedEventsCache.Count; i++)
            {
                gameBehaviourInitializedEventsCache[i].GameBehaviourInitializedEvent(this);
            }

            for (int i = 0; i < gameBehaviourInitializedEventsCache.Count; i++)
            {
                GameBehaviourInitializedEventContainer eventContainer = gameBehaviourInitializedEventsCache[i];
                // Removes only the containers that were called, keeping any that were subscribed
                // during the loop.
                if (gameBehaviourInitializedEvents.Contains(eventContainer))
                {
                    gameBehaviourInitializedEvents.Remove(eventContainer);
                }
            }

            gameBehaviourInitializedEventsCache.Clear();
        }

        private void OnApplicationQuit()
        {
            EventHelper.RaiseEvent(this, applicationQuitEvent);
        }

        // Method for converting AVSaveGameTO.
        static bool Convert(AVSaveGameTO toConvert, int targetVersion, out AVSaveGameTO convertedOutput)
        {
            // Accepts any save: it keeps the stored data as it is, stamps it with targetVersion
            // and reports success, so no fields are migrated between save versions.
            convertedOutput = toConvert;
            convertedOutput.version = targetVersion;
            return true;
        }
    }
}
