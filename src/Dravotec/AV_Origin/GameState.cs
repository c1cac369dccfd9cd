/*
 * Runs the in-game state of a parent state machine. On load it either adopts a level that is
 * already loaded or asks the level loader for the active level; one frame after the loader reports
 * success, it looks up the gameplay scene objects and hero components, builds the per-level
 * systems and controllers, and starts a nested state machine for playing, in-game menu, credits
 * and death menu. Once loaded, OnUpdate raises queued game-started callbacks and ticks the
 * controllers and the nested machine each frame. OnUnload cancels a pending load, unhooks the
 * handlers added during start, drops pending callbacks and disposes the per-level systems.
 * Dialogue actors and AI characters are kept in name-keyed registries that reject duplicate and
 * unknown names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Dravotec.Common.Pushables;
using Dravotec.Common.RopeSwing;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin
{
    public class GameState : State
    {
        #region Constructor

        /// <summary>
        /// Only creates empty collections and stores dependencies; the scene-dependent properties
        /// stay null until StartGameState assigns them after the level is available.
        /// </summary>
        public GameState(GameBehaviour gameBehaviour, ASyncLevelLoader levelLoader, GameInfo gameInfo, UserSettings userSettings, IUserProvider userProvider)
        {
            gameStartedEvents = new List<GameStartedEventContainer>();
            gameStartedEventsCache = new List<GameStartedEventContainer>();
            // Reused buffer for CopyEffects, cleared on every call; 16 is only its starting
            // capacity.
            copiedBehaviours = new List<Behaviour>(16);
            // Handed to CopyAllBehavioursTo as its exclusion list, so the Camera component itself
            // is kept out of the copied effects.
            excludedCameraEffects = new List<Type> { typeof(Camera) };

            GameBehaviour = gameBehaviour;
            this.levelLoader = levelLoader;
            GameInfo = gameInfo;
            UserSettings = userSettings;
            this.userProvider = userProvider;
            DialogueActors = new Dictionary<string, IDialogueActor>();
            DialogueActorsCollection = new List<IDialogueActor>();
            AICharacters = new Dictionary<string, AICharacter>();
        }

        #endregion //Constructor

        #region Events

        /// <summary>
        /// Raised at the end of StartGameState, after isLoaded is set, so handlers already see
        /// IsLoaded as true.
        /// </summary>
        public override event ContextEventHandler<State> doneLoadingEvent;
        /// <summary>
        /// Raised right after doneLoadingEvent, so its handlers run after every doneLoadingEvent
        /// handler has returned.
        /// </summary>
        public event EventHandler postDoneLoadingEvent;
        /// <summary>
        /// Raised last in OnUnload, after the per-level systems are disposed and the flags are
        /// cleared.
        /// </summary>
        public event EventHandler gameStoppedEvent;

        #endregion //Events

        #region Fields

        /// <summary>
        /// Appears only in the error message; the GameplayBehaviour is found by type, not by this
        /// name.
        /// </summary>
        private const string baseGameObjectName = "Gameplay";
        /// <summary>
        /// The hero is looked up by this exact name in StartGameState, and every hero component is
        /// read from it or its children.
        /// </summary>
        private const string heroGameObjectName = "Character_Adam";

        /// <summary>
        /// Pending callbacks, kept sorted by priority; each is invoked once by
        /// RaiseGameStartedEvents and then removed.
        /// </summary>
        private List<GameStartedEventContainer> gameStartedEvents;
        /// <summary>
        /// Snapshot of gameStartedEvents taken before invoking, so callbacks can add or remove
        /// entries during the pass.
        /// </summary>
        private List<GameStartedEventContainer> gameStartedEventsCache;
        private ASyncLevelLoader levelLoader;
        private bool isLoaded;
        /// <summary>
        /// True from the LoadLevel request until StartGameState completes, the load fails, or
        /// StopLoading runs.
        /// </summary>
        private bool isLoading;
        private List<Behaviour> copiedBehaviours;
        private List<Type> excludedCameraEffects;
        private IUserProvider userProvider;

        #endregion //Fields

        #region Properties

        public ASyncLevelLoader LevelLoader { get { return levelLoader; } }

        public override int ID { get { return (int) EGameStateId.Game; } }

        public override string Name { get { return "In game"; } }

        public override bool IsLoaded { get { return isLoaded; } }

        public override bool IsLoading { get { return isLoading; } }

        /// <summary>
        /// Read straight from the loader, so the value is the loader's progress even when this
        /// state is not loading.
        /// </summary>
        public override float LoadingProgressPercentage { get { return levelLoader.LoadingProgressPercentage; } }

        public GameBehaviour GameBehaviour { get; private set; }

        public GameplayBehaviour GameplayBehaviour { get; private set; }

        public GameInfo GameInfo { get; private set; }

        public UserSettings UserSettings { get; private set; }

        public WhipBehaviour WhipBehaviour { get; private set; }

        public RopeSwingBehaviour RopeSwingBehaviour { get; private set; }

        public ZiplineBehaviour ZiplineBehaviour { get; private set; }

        public PushableControllerBehaviour PushableControllerBehaviour { get; private set; }

        public InteractableController InteractableController { get; private set; }

        public InteractableController WhipTargetsInteractableController { get; private set; }

        public Animator MainCharacterAnimator { get; private set; }

        public CharacterMotionSystemBehaviour MainCharacterMotionSystem { get; private set; }

        public IMountableCharacter MainCharacterMountableCharacter { get; private set; }

        public ThirdPersonCameraBehaviour ThirdPersonCamera { get; private set; }

        public ITorch MainCharacterTorch { get; private set; }

        public TutorialController TutorialController { get; private set; }

        public PuzzleSystem PuzzleSystem { get; private set; }

        public GameInventory Inventory { get; private set; }

        public PullableController PullableController { get; private set; }

        public IConversationController ConversationController { get; private set; }

        public VehicleSystem VehicleSystem { get; private set; }

        public TriggerSystem TriggerSystem { get; private set; }

        /// <summary>
        /// Keyed by each actor's NameKey; DialogueActorsCollection holds the same actors as a list,
        /// and both are changed together.
        /// </summary>
        private Dictionary<string, IDialogueActor> DialogueActors { get; set; }

        public List<IDialogueActor> DialogueActorsCollection { get; private set; }

        public StealthSystem StealthSystem { get; private set; }

        public ObjectiveSystem ObjectiveSystem { get; private set; }

        private Dictionary<string, AICharacter> AICharacters { get; set; }

        /// <summary>
        /// Unlike the other scene references, this has a public setter and is not assigned anywhere
        /// in this class.
        /// </summary>
        public BlackSmokeBehaviour BlackSmokeBehaviour { get; set; }

        public ScreenShakeSystem ScreenShakeSystem { get; private set; }

        /// <summary>
        /// Reset to 0 each time StartGameState runs.
        /// </summary>
        public int CameraCloseAreaCount { get; set; }

        /// <summary>
        /// A new machine is created on every StartGameState, together with new instances of the
        /// four sub-states below.
        /// </summary>
        public StateMachine SubStateMachine { get; private set; }
        public InGamePlayingState InGamePlayingState { get; private set; }
        public InGameMenuState InGameMenuState { get; private set; }
        public InGameCreditsState InGameCreditsState { get; private set; }
        /// <summary>
        /// The death menu uses the generic MenuSubState with the EInGameState.DeathMenu ID and the
        /// death window behaviour.
        /// </summary>
        public MenuSubState DeathState { get; private set; }

        #endregion //Properties

        #region Methods

        //Received events
        public void AddGameStartedDelegate(GameStartedEventContainer gameStartedEventContainer)
        {
            // Re-sorted on every add, ascending by GameStartedEventPriority, so lower values are
            // invoked first; List.Sort is not stable, so equal priorities can run in any order.
            gameStartedEvents.Add(gameStartedEventContainer);
            //Sorted so can add priority to events if necessary
            gameStartedEvents.Sort((GameStartedEventContainer x, GameStartedEventContainer y) => x.GameStartedEventPriority.CompareTo(y.GameStartedEventPriority));
        }

        /// <summary>
        /// Attempts to remove a GameStateStarted event from the list being raised.
        /// </summary>
        /// <param name="GameStateStartedEvent">Delegate which you want to remove.</param>
        /// <returns>True if the event was successfully removed, otherwise false.</returns>
        public bool RemoveGameStartedDelegate(OnGameStateStarted GameStateStartedEvent)
        {
            // Find returns null when no container wraps this delegate, and Remove then returns
            // false; only the first matching container is removed.
            var container = gameStartedEvents.Find(GameStateStartedEventContainer => GameStateStartedEventContainer.GameStateStartedEvent == GameStateStartedEvent);
            return gameStartedEvents.Remove(container);
        }

        public void AddDialogueActor(IDialogueActor dialogueActor)
        {
            // A duplicate NameKey throws before either collection is touched, so the dictionary
            // and list stay in step.
            if (DialogueActors.ContainsKey(dialogueActor.NameKey))
            {
                throw new ArgumentException(
                    string.Format("Cannot add DialogueActor with the name {0} since an actor with that name is already added.", dialogueActor.NameKey));
            }

            DialogueActors.Add(dialogueActor.NameKey, dialogueActor);
            DialogueActorsCollection.Add(dialogueActor);
        }

        public void RemoveDialogueActor(IDialogueActor dialogueActor)
        {
            if (!DialogueActors.ContainsKey(dialogueActor.NameKey))
            {
                throw new ArgumentException(
                    string.Format("Cannot remove DialogueActor with the name {0} since no actor with that name is added.", dialogueActor.NameKey));
            }

            // The dictionary entry is removed by name, while the list entry is removed by the
            // instance passed in.
            DialogueActors.Remove(dialogueActor.NameKey);
            DialogueActorsCollection.Remove(dialogueActor);
        }

        public IDialogueActor GetDialogueActor(string actorName)
        {
            // Unknown names throw instead of returning null, so callers must register an actor
            // before looking it up.
            if (!DialogueActors.ContainsKey(actorName))
            {
                throw new ArgumentException(
                    string.Format("Cannot retrieve DialogueActor with the name {0} since no actor with that name is added.", actorName));
            }

            return DialogueActors[actorName];
        }

        public void AddAICharacter(string characterName, AICharacter character)
        {
            // An empty name is rejected with ArgumentNullException too, not only null.
            if (string.IsNullOrEmpty(characterName))
            {
                throw new ArgumentNullException("characterName");
            }

            if (character == null)
            {
                throw new ArgumentNullException("character");
            }

            if (AICharacters.ContainsKey(characterName))
            {
                throw new ArgumentException(
                    string.Format("Cannot add AICharacter with the name {0} since an actor with that name is already added.", characterName));
            }

            AICharacters.Add(characterName, character);
        }

        public void RemoveAICharacter(string characterName)
        {
            if (string.IsNullOrEmpty(characterName))
            {
                throw new ArgumentNullException("characterName");
            }

            if (!AICharacters.ContainsKey(characterName))
            {
                throw new ArgumentException(
                    string.Format("Cannot remove DialogueActor with the name {0} since no actor with that name is added.", characterName));
            }

            AICharacters.Remove(characterName);
        }

        public AICharacter GetAICharacter(string characterName)
        {
            if (string.IsNullOrEmpty(characterName))
            {
                throw new ArgumentNullException("characterName");
            }

            if (!AICharacters.ContainsKey(characterName))
            {
                throw new ArgumentException(
                    string.Format("Cannot retrieve AICharacter with the name {0} since no actor with that name is added.", characterName));
            }

            return AICharacters[characterName];
        }

        /// <remarks>
        /// Whenever the game transitions back to main menu but the game isn't loaded anymore, call this method.
        /// Whenever the game transitions back to main menu and the game stays loaded, do NOT call this method.
        /// </remarks>
        public void BackToMenuState()
        {
            // Also the quit path from the in-game menu and the death window; the parent state
            // machine performs the switch.
            ParentStateMachine.SetState((int)EGameStateId.MainMenu);
        }
        #endregion //Methods

        #region State overrides

        protected override void OnLoad(State previousState)
        {
            // An empty level ID means the level is taken as already loaded: the loader's current
            // level is recorded and the game starts at once, without isLoading ever being set.
            var levelId = GameInfo.ActiveLevelID;
            if (string.IsNullOrEmpty(levelId))
            {
                //Probably running from the editor with the Gameplay.scene already loaded. Make sure the GameInfo has the correct level ID set.
                GameInfo.SetActiveLevel(levelLoader.CurrentLoadedLevel);
                StartGameState();
                isLoaded = true;
            }
            else
            {
                isLoading = true;
                // Subscribed before LoadLevel is called so a completion raised during the call is
                // not missed.
                levelLoader.RaiseLevelDoneLoadingEvent += HandleLevelLoadedEvent;
                levelLoader.LoadLevel(levelId);

                //Switch the mixer to its loading level while it's loading
                GameBehaviour.AudioMixerController.SetToToLoading();
            }
        }

        protected override void OnUnload()
        {
            // Cancels a load still in flight so HandleLevelLoadedEvent cannot start the game after
            // this state has been left.
            if (IsLoading)
            {
                levelLoader.RaiseLevelDoneLoadingEvent -= HandleLevelLoadedEvent;
                StopLoading();
            }

            if (IsLoaded)
            {
                // Only done when loaded, because the sub-state machine and input blockers exist
                // only after StartGameState has finished.
                StopGameSubStateMachines();

                //Remove the events that were added to the Gameplay scene
                GameplayBehaviour.playerController.RemoveInputBlocker(IsPlayerInputBlocked);
                GameplayBehaviour.playerController.RemoveMotionControllerInputBlocker(IsPlayerMovementBlocked);
            }

            //Clear out all events that may not have been raised before unloading the game level
            gameStartedEvents.Clear();

            // Each system is null-checked because unloading can happen before StartGameState ever
            // assigned it, for example while the level is still loading.
            if (TutorialController != null)
            {
                //Release already used tutorial templates
                TutorialController.TutorialSystem.ClearTutorials();
            }

            if (PuzzleSystem != null)
            {
                PuzzleSystem.ClearAllPuzzles();
            }

            if (Inventory != null)
            {
                Inventory.Dispose();
            }

            if (VehicleSystem != null)
            {
                VehicleSystem.Dispose();
            }

            if (TriggerSystem != null)
            {
                TriggerSystem.Dispose();
            }


            if (ObjectiveSystem != null)
            {
                ObjectiveSystem.Dispose();
            }

            if (ConversationController != null)
            {
                ConversationController.Dispose();
            }

            isLoaded = false;

            // Removing a handler that was never added is a no-op for a C# event, so this is safe
            // even when loading never finished.
            GameBehaviour.creditsBehaviour.CreditsStartedEvent -= HandleCreditsStartedEvent;

            EventHelper.RaiseEvent(this, gameStoppedEvent);
        }

        #endregion //State overrides

        #region Handlers

        private void HandleLevelLoadedEvent(object sender, LevelDoneLoadingEventArgs e)
        {
            // Unsubscribes itself so one load request leads to at most one start.
            levelLoader.RaiseLevelDoneLoadingEvent -= HandleLevelLoadedEvent;

            //When done, wait for the next frame to be able to access the new scene and initialize the game stuff
            GameBehaviour.StartCoroutine(DelayedStartGameState(e));
        }

        /// <summary>
        /// Waits one frame after the load event, then starts the game on success; on failure it
        /// clears isLoading, leaves isLoaded false and returns to the main menu.
        /// </summary>
        private System.Collections.IEnumerator DelayedStartGameState(LevelDoneLoadingEventArgs e)
        {
            yield return null;

            if (e.Succeeded)
            {
                StartGameState();
            }
            else
            {
                isLoading = false;
                Debug.LogError(String.Format("Unable to load level {0}, returning to menu.", GameInfo.ActiveLevelID));
                ParentStateMachine.SetState((int)EGameStateId.MainMenu);
            }
        }

        private void StopLoading()
        {
            // Loader coroutines are stopped only while it reports an active load; isLoading is
            // cleared in either case.
            if (levelLoader.IsLoadingLevel)
            {
                levelLoader.StopAllCoroutines();
            }
            isLoading = false;
        }

        #endregion //Handlers

        /// <summary>
        /// Order matters: scene lookups, system creation, GameplayBehaviour initialization, camera
        /// effects, sub-state machine, queued callbacks, input blockers, credits handler, fade,
        /// flags and finally the loaded events. Any missing scene object throws
        /// NullReferenceException before the flags change, so on the delayed path isLoading stays
        /// true and isLoaded stays false.
        /// </summary>
        private void StartGameState()
        {
            GameplayBehaviour = UnityEngine.Object.FindObjectOfType<GameplayBehaviour>();

            if (GameplayBehaviour == null)
            {
                throw new NullReferenceException(String.Format("There should be an object named '{0}' in the game scene with a GameplayBehaviour component.", baseGameObjectName));
            }

            // GameObject.Find returns only active objects, so an inactive hero counts as missing
            // and the WhipBehaviour check below throws.
            GameObject heroGameObject = GameObject.Find(heroGameObjectName);
            WhipBehaviour = heroGameObject != null ? heroGameObject.GetComponent<WhipBehaviour>() : null;

            if (WhipBehaviour == null)
            {
                throw new NullReferenceException(String.Format("There should be an object named '{0}' in the game scene with a WhipBehaviour component.", heroGameObjectName));
            }

            // Rope swing, zipline, pushable and torch are searched in the hero's children, while
            // whip, motion system, mountable character and Animator must sit on the hero object
            // itself.
            RopeSwingBehaviour = heroGameObject != null ? heroGameObject.GetComponentInChildren<RopeSwingBehaviour>() : null;

            if (RopeSwingBehaviour == null)
            {
                throw new NullReferenceException(String.Format("There should be an object named '{0}' in the game scene with a RopeSwingBehaviour component.", heroGameObjectName));
            }

            ZiplineBehaviour = heroGameObject != null ? heroGameObject.GetComponentInChildren<ZiplineBehaviour>() : null;

            if (ZiplineBehaviour == null)
            {
                throw new NullReferenceException(String.Format("There should be an object named '{0}' in the game scene with a ZiplineBehaviour component.", heroGameObjectName));
            }

            PushableControllerBehaviour = heroGameObject != null ? heroGameObject.GetComponentInChildren<PushableControllerBehaviour>() : null;

            if (PushableControllerBehaviour == null)
            {
                throw new NullReferenceException(String.Format("There should be an object named '{0}' in the game scene with a PushableControllerBehaviour component.", heroGameObjectName));
            }

            MainCharacterMotionSystem = heroGameObject != null ? heroGameObject.GetComponent<CharacterMotionSystemBehaviour>() : null;

            if (MainCharacterMotionSystem == null)
            {
                throw new NullReferenceException(String.Format("There should be an object named '{0}' in the game scene with a CharacterMotionSystemBehaviour component.", heroGameObjectName));
            }

            MainCharacterMountableCharacter = heroGameObject != null ? heroGameObject.GetComponent<IMountableCharacter>() : null;

            if (MainCharacterMountableCharacter == null)
            {
                throw new NullReferenceException(String.Format("There should be an object named '{0}' in the game scene with a IMountableCharacter component.", heroGameObjectName));
            }

            // The camera is searched under the hero's parent, so it can be a sibling of the hero;
            // the hero therefore needs a parent transform.
            ThirdPersonCamera = heroGameObject != null ? heroGameObject.transform.parent.GetComponentInChildren<ThirdPersonCameraBehaviour>() : null;

            if (ThirdPersonCamera == null)
            {
                throw new NullReferenceException(String.Format("There should be an object named '{0}' in the game scene with a ThirdPersonCameraBehaviour component.", heroGameObjectName));
            }

            MainCharacterTorch = heroGameObject != null ? heroGameObject.GetComponentInChildren<ITorch>() : null;

            if (MainCharacterTorch == null)
            {
                throw new NullReferenceException(String.Format("There should be an object named '{0}' in the game scene with a ITorch component.", heroGameObjectName));
            }

            MainCharacterAnimator = heroGameObject != null ? heroGameObject.GetComponent<Animator>() : null;

            if (MainCharacterAnimator == null)
            {
                throw new NullReferenceException(String.Format("There should be an object named '{0}' in the game scene with a Animator component.", heroGameObjectName));
            }

            //Try to get the references for the controllers to the objects which were just loaded and are available
            InteractableController = new InteractableController(new InteractableCameraAngleSelectStrategy());
            // Whip targets get their own controller with the same selection strategy type; only
            // InteractableController is handed to ConversationController.
            WhipTargetsInteractableController = new InteractableController(new InteractableCameraAngleSelectStrategy());

            TutorialController = new TutorialController(GameplayBehaviour.tutorialView);
            // Inventory, TriggerSystem and ObjectiveSystem are each built on the same
            // CheckpointManager.
            Inventory = new GameInventory(GameBehaviour.CheckpointManager);
            PullableController = new PullableController(WhipBehaviour.WhipController, GameplayBehaviour.playerController);
            ConversationController = new ConversationController(new[] { InteractableController });

            TriggerSystem = new TriggerSystem(GameBehaviour.CheckpointManager);

            // Array.ConvertAll builds a new ICondition array from the behaviour's
            // stealthEnabledConditions, element by element.
            StealthSystem = new StealthSystem(Array.ConvertAll(GameplayBehaviour.stealthEnabledConditions, c => (ICondition)c));
            ObjectiveSystem = new ObjectiveSystem(GameBehaviour.CheckpointManager);
            ScreenShakeSystem = new ScreenShakeSystem();

            VehicleSystem = new VehicleSystem(GameplayBehaviour.playerController);

            PuzzleSystem = new PuzzleSystem();

            CameraCloseAreaCount = 0;

            //Send a reference to the new stuff that's now available to the play view so it can use it
            GameplayBehaviour.Initialize
            (
                UserSettings,
                GameBehaviour.SettingManager,
                MainCharacterMotionSystem,
                ThirdPersonCamera,
                WhipBehaviour.WhipController,
                WhipTargetsInteractableController,
                InteractableController,
                PullableController,
                MainCharacterTorch
            );

            

            // Needs ThirdPersonCamera, so it runs after the scene lookups.
            CopyCameraFX();

            //Start the Play state inside the InGame state
            StartGameSubStateMachines();

            // Runs after the nested machine exists; callbacks queued before the level finished
            // loading fire here, and any added later fire from OnUpdate.
            RaiseGameStartedEvents();

            // Both blockers read SubStateMachine and the interactable controllers, so they are
            // added only after those exist.
            GameplayBehaviour.playerController.AddInputBlocker(IsPlayerInputBlocked);
            GameplayBehaviour.playerController.AddMotionControllerInputBlocker(IsPlayerMovementBlocked);

            GameBehaviour.creditsBehaviour.CreditsStartedEvent += HandleCreditsStartedEvent;

            FadeInGameplay();

            isLoading = false;
            isLoaded = true;
            // Flags are set first so handlers of both events see IsLoaded true and IsLoading
            // false.
            EventHelper.RaiseEvent<State>(this, doneLoadingEvent);
            EventHelper.RaiseEvent(this, postDoneLoadingEvent);
        }

        /// <summary>
        /// If no object named Camera_FX is found, only a warning is logged and the game still
        /// starts without copied effects.
        /// </summary>
        private void CopyCameraFX()
        {
            //Get the Camera FX
            GameObject cameraFxObject = GameObject.Find("Camera_FX");
            if (cameraFxObject == null)
            {
                Debug.LogWarning("There should be an object named 'Camera_FX' in the scene.");
                return;
            }

            List<Behaviour> addedBehaviours = new List<Behaviour>();
            CopyEffects(cameraFxObject, ThirdPersonCamera.Camera.gameObject, ref addedBehaviours);

            // The source object is deactivated after its effects are copied onto the gameplay
            // camera.
            cameraFxObject.SetActive(false);
        }

        /// <summary>
        /// Clears the shared buffer, copies the source's behaviours to the destination except the
        /// excluded types, then appends each non-null copied behaviour to addedBehaviours.
        /// </summary>
        private void CopyEffects(GameObject source, GameObject destination, ref List<Behaviour> addedBehaviours)
        {
            copiedBehaviours.Clear();
            source.CopyAllBehavioursTo(destination, ref copiedBehaviours, excludedCameraEffects);

            if (copiedBehaviours.Count == 0) return;
            if (addedBehaviours != null)
            {
                //Add the copied behaviours that aren't null to the list
                for (int i = 0; i < copiedBehaviours.Count; i++)
                {
                    var behaviour = copiedBehaviours[i];
                    if (behaviour == null) continue;
                    addedBehaviours.Add(behaviour);
                }
            }
        }

        private void FadeInGameplay()
        {
            // The fade command is created and executed immediately on the gameplay fader, with an
            // empty command list and no reference kept.
            FadeOutCommand fadeCommand = new FadeOutCommand(GameplayBehaviour.fadeBehaviour.Fader, 1.5f, new List<ICommand>(), true);
            fadeCommand.Execute();
        }

        #region Game SubStateMachine

        /// <summary>
        /// The four sub-states are added and their handlers hooked before SetState, so the machine
        /// starts in Playing with all routing already live.
        /// </summary>
        private void StartGameSubStateMachines()
        {
            SubStateMachine = new StateMachine();

            //Add the states to the Game FSM
            InGamePlayingState = new InGamePlayingState(GameplayBehaviour.playerController, GameBehaviour.eventSystem, GameBehaviour.AudioMixerController, userProvider, GameplayBehaviour);
            InGameMenuState = new InGameMenuState(GameplayBehaviour, GameBehaviour.inputController, GameBehaviour.AudioMixerController);
            InGameCreditsState = new InGameCreditsState(GameBehaviour.creditsBehaviour);
            DeathState = new MenuSubState((int)EInGameState.DeathMenu, "InGame Death", GameplayBehaviour.deathWindowBehaviour);

            InGamePlayingState.OnInGameMenuOpenedEvent += HandleInGameMenuOpenedEvent;

            InGameMenuState.OnMenuClosedEvent += HandleOnMenuClosedEvent;
            InGameMenuState.OnQuitGameEvent += HandleOnQuitGameEvent;

            // The death window's quit shares the in-game menu's quit handler, so both lead back to
            // the main menu.
            GameplayBehaviour.deathWindowBehaviour.OnGameQuitEvent += HandleOnQuitGameEvent;
            GameplayBehaviour.deathWindowBehaviour.OnDebugResumeEvent += HandleDeathResumeEvent;

            // A pause request from the user provider, an opening dialog window and the in-game
            // menu request all switch to the InGameMenu sub-state.
            userProvider.RequestsPauseGameEvent += HandleRequestsPauseGameEvent;

            GameBehaviour.dialogController.OnPreDialogWindowOpenedEvent += HandlePreDialogWindowOpened;

            SubStateMachine.AddState(InGamePlayingState);
            SubStateMachine.AddState(InGameMenuState);
            SubStateMachine.AddState(InGameCreditsState);
            SubStateMachine.AddState(DeathState);

            SubStateMachine.SetState((int)EInGameState.Playing);
        }

        /// <summary>
        /// Mirrors each subscription made in StartGameSubStateMachines, reading the same
        /// properties, so it must run before those properties are replaced by a new start.
        /// </summary>
        private void StopGameSubStateMachines()
        {
            InGamePlayingState.OnInGameMenuOpenedEvent -= HandleInGameMenuOpenedEvent;

            InGameMenuState.OnMenuClosedEvent -= HandleOnMenuClosedEvent;
            InGameMenuState.OnQuitGameEvent -= HandleOnQuitGameEvent;

            GameplayBehaviour.deathWindowBehaviour.OnGameQuitEvent -= HandleOnQuitGameEvent;
            GameplayBehaviour.deathWindowBehaviour.OnDebugResumeEvent -= HandleDeathResumeEvent;

            userProvider.RequestsPauseGameEvent -= HandleRequestsPauseGameEvent;

            GameBehaviour.dialogController.OnPreDialogWindowOpenedEvent -= HandlePreDialogWindowOpened;

            SubStateMachine.Stop();
        }

        /// <summary>
        /// Ticks nothing until loaded; the interactable controller is updated before the sub-state
        /// machine, and the whip-target controller after it.
        /// </summary>
        protected override void OnUpdate()
        {
            if (IsLoaded)
            {
                // Called every frame so callbacks registered after the start still run, one frame
                // later at most.
                RaiseGameStartedEvents();

                InteractableController.Update();
                SubStateMachine.Update();
                WhipTargetsInteractableController.Update();
                PullableController.OnUpdate();
                TutorialController.Update();
                ConversationController.OnUpdate();
                StealthSystem.OnUpdate();
                ScreenShakeSystem.OnUpdate();
            }
        }

        #endregion //GameStates

        /// <summary>
        /// Example: pending [A (priority 0), B (priority 1)] where A adds C while running; the
        /// snapshot [A, B] is invoked, A and B are removed, and C stays pending for the next call.
        /// A callback removed during the pass still runs in it, since the snapshot keeps it.
        /// </summary>
        private void RaiseGameStartedEvents()
        {
            //Raise the events that depend on this state being started.
            //Since the GameStateStartedEvent's may register to receive new GameStateStarted events, iteration on the original list must be avoided.
            gameStartedEventsCache.Clear();
            gameStartedEventsCache.AddRange(gameStartedEvents);

            for (int i = 0; i < gameStartedEventsCache.Count; i++)
            {
                gameStartedEventsCache[i].GameStateStartedEvent.Invoke(this);
            }

            //Remove the events that were raised from the original list.
            for (int i = 0; i < gameStartedEventsCache.Count; i++)
            {
                GameStartedEventContainer container = gameStartedEventsCache[i];
                // The check covers callbacks that removed themselves during the pass.
                if (gameStartedEvents.Contains(container))
                {
                    gameStartedEvents.Remove(container);
                }
            }

            gameStartedEventsCache.Clear();
        }

        /// <summary>
        /// Player input is blocked in every sub-state other than Playing: menu, credits and death
        /// menu.
        /// </summary>
        private bool IsPlayerInputBlocked()
        {
            bool result = SubStateMachine.CurrentState.ID == (int)EInGameState.Playing;
            return !result;
        }

        /// <summary>
        /// Movement is blocked while either interactable controller has an active InteractingView.
        /// </summary>
        private bool IsPlayerMovementBlocked()
        {
            bool result = InteractableController.InteractingView == null && WhipTargetsInteractableController.InteractingView == null;
            return !result;
        }
        #region Event Handling

        /// <summary>
        /// An opening dialog window is handled as the in-game menu, so player input is blocked
        /// while it is open.
        /// </summary>
        private void HandlePreDialogWindowOpened(DialogControllerBehaviour sender)
        {
            SubStateMachine.SetState((int) EInGameState.InGameMenu);
        }
        private void HandleInGameMenuOpenedEvent(object sender, EventArgs e)
        {
            SubStateMachine.SetState((int)EInGameState.InGameMenu);
        }

        private void HandleRequestsPauseGameEvent(object sender, EventArgs e)
        {
            SubStateMachine.SetState((int)EInGameState.InGameMenu);
        }

        private void HandleOnMenuClosedEvent(object sender, EventArgs e)
        {
            SubStateMachine.SetState((int)EInGameState.Playing);
        }

        private void HandleOnQuitGameEvent(object sender, EventArgs e)
        {
            BackToMenuState();
        }

        /// <summary>
        /// Switches back to Playing before reviving, so input is unblocked when the revive runs.
        /// </summary>
        private void HandleDeathResumeEvent(object sender, EventArgs e)
        {
            SubStateMachine.SetState((int)EInGameState.Playing);
            GameplayBehaviour.deathBehaviour.Revive();
        }

        /// <summary>
        /// Moves to the credits sub-state, which blocks player input through IsPlayerInputBlocked.
        /// </summary>
        private void HandleCreditsStartedEvent(object sender, EventArgs e)
        {
            SubStateMachine.SetState((int)EInGameState.CreditsScreen);
        }
        #endregion
    }
}
