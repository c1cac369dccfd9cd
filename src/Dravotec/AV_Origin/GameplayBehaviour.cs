/*
 * Acts as the scene-side root of gameplay: it holds references to the player, menus and views, and
 * owns the camera blend system and the pause decision. Awake makes sure the persistent game host
 * exists, resets this object to the origin and builds the camera blend system. Initialize later
 * wires settings and player subsystems into the options menu, player controller and interactables
 * view. Each LateUpdate ticks camera blending and sets Time.timeScale from the registered pause
 * requesters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class GameplayBehaviour : MonoBehaviour
    {
        public PlayerController playerController;

        //Gameplay Menu Windows
        public InGameMenuMainWindowBehaviour inGameMenuMainWindowBehaviour;
        public OptionsMenuWindowBehaviour inGameMenuOptionsWindowBehaviour;
        public ControlsMenuWindowBehaviour inGameMenuControlsWindowBehaviour;

        public DeathWindowBehaviour deathWindowBehaviour;
        public InteractablesView interactablesView;
        public TutorialViewBehaviour tutorialView;

        public DeathBehaviour deathBehaviour;
        
        public GameMechanicsSettings gameMechanicsSettings;

        public CameraBlendSystem cameraBlendSystem;
        public FadeBehaviour fadeBehaviour;
        public CommandBehaviour defaultNeedFireCommand;

        public FootstepSurfaceSettings footstepSurfaceSettings;

        public Condition[] stealthEnabledConditions;

        public delegate bool isRequestingPause();
        /// <summary>
        /// Callbacks polled every LateUpdate; if any one returns true, the game is paused.
        /// </summary>
        private List<isRequestingPause> pauseRequesters = new List<isRequestingPause>();
        public bool IsPaused
        {
            get
            {
                // Find returns null when no requester returns true, and evaluation stops at the
                // first one that does.
                return pauseRequesters.Find(pauser => pauser()) != null;
            }
        }

        void Awake()
        {
            // GetGameBehaviour instantiates the Game prefab when no instance has been created
            // through it yet.
            GameBehaviour.GetGameBehaviour(); // Ensuring GameBehaviour is loaded before GameplayBehaviour

            transform.position = Vector3.zero;
            transform.rotation = Quaternion.identity;
            cameraBlendSystem = new CameraBlendSystem(playerController);
        }

        void OnDestroy()
        {
            if (cameraBlendSystem != null)
            {
                cameraBlendSystem.Dispose();
            }
        }

        public void Initialize(UserSettings userSettings,
                               ISettingManager settingManager,
                               CharacterMotionSystemBehaviour motionSystem,
                               ThirdPersonCameraBehaviour thirdPersonCamera,
                               IWhipController whipController,
                               InteractableController whipTargetsInteractableController,
                               InteractableController interactableController,
                               IPullableController pullableController,
                               ITorch torch)
        {
            inGameMenuOptionsWindowBehaviour.Initialize(userSettings, settingManager, false);

            playerController.Initialize(userSettings, motionSystem, thirdPersonCamera, whipController, whipTargetsInteractableController, interactableController, torch);
            interactablesView.Initialize(playerController, whipTargetsInteractableController, interactableController, pullableController, whipController);
        }

        void LateUpdate()
        {
            cameraBlendSystem.OnUpdate();

            if (IsPaused)
            {
                // Written every frame, so a Time.timeScale value set elsewhere is replaced on the
                // next LateUpdate while this object is active.
                Time.timeScale = 0;
            }
            else
                Time.timeScale = 1;
        }

        public void AddPauseRequester(isRequestingPause isRequestingPause)
        {
            // Duplicates are ignored, so a single RemovePauseRequester call removes a requester
            // however often it was added.
            if (!pauseRequesters.Contains(isRequestingPause))
            {
                pauseRequesters.Add(isRequestingPause);
            }
        }

        public void RemovePauseRequester(isRequestingPause isRequestingPause)
        {
            pauseRequesters.Remove(isRequestingPause);
        }
    }
}
