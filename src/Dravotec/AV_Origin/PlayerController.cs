/*
 * Turns player input into character, camera, whip, interactable and torch actions, gated by lists
 * of blocker predicates that other components register and that are re-evaluated every frame.
 * Initialize must run before Update does anything; it stores the collaborators, subscribes to the
 * invert-Y and look-sensitivity settings, and applies them to the camera. Update first pushes the
 * blocked states into the motion system and camera controller flags, then polls the whip, interact
 * and torch buttons through InputCacher when their blockers allow. The blocked properties nest,
 * and most include IsPlayerInputBlocked, so one general blocker also stops run, jump, motion,
 * whip, torch and camera input.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin {
	public class PlayerController : MonoBehaviour {
		/// <summary>
		/// A blocker is a predicate rather than a flag. It is called on every query, so its answer
		/// can change without it being removed; returning true means input is blocked.
		/// </summary>
		public delegate bool isBlockingInput();

		private const string _throwWhipInputName = "ThrowWhip";
		private const string _interactInputName = "Interact";
		private const string _toggleEquipTorchInputName = "ToggleTorch";

		private UserSettings _userSettings;
		private CharacterMotionSystemBehaviour _motionSystem;
		private ThirdPersonCameraBehaviour _thirdPersonCamera;
		private InteractableController _interactableController;
		private InteractableController _whipTargetsInteractableController;
        private IWhipController _whipController;
		private ITorch _torch;
		private bool _initialized = false;

		/// <summary>
		/// General blocker list. It feeds every combined property except the puzzle check and the
		/// two disabler checks.
		/// </summary>
		private List<isBlockingInput> _inputBlockers = new List<isBlockingInput>();
		private List<isBlockingInput> _torchInputBlockers = new List<isBlockingInput>();
		private List<isBlockingInput> _motionControllerInputBlockers = new List<isBlockingInput>();
		private List<isBlockingInput> _adventureRigInputBlockers = new List<isBlockingInput>();
		private List<isBlockingInput> _whipInputBlockers = new List<isBlockingInput>();
		private List<isBlockingInput> _puzzleInputBlockers = new List<isBlockingInput>();
		private List<isBlockingInput> _motionControllerDisablers = new List<isBlockingInput>();
		private List<isBlockingInput> _charControllerDisablers = new List<isBlockingInput>();
		private List<isBlockingInput> _advancedMovementBlockers = new List<isBlockingInput>();
		private List<isBlockingInput> _jumpInputBlockers = new List<isBlockingInput>();

		/// <summary>
		/// Find calls the predicates in list order and stops at the first one that returns true. An
		/// empty list means not blocked.
		/// </summary>
		public bool IsPlayerInputBlocked { get { return _inputBlockers.Find(blocker => blocker()) != null; } }
		/// <summary>
		/// Torch input is blocked by the general or advanced-movement blockers as well as by its
		/// own list.
		/// </summary>
		public bool IsPlayerTorchInputBlocked { get { return IsPlayerInputBlocked || IsAdvancedMovementBlocked || _torchInputBlockers.Find(blocker => blocker()) != null; } }
		public bool IsPlayerMotionControllerInputBlocked { get { return IsPlayerInputBlocked || _motionControllerInputBlockers.Find(blocker => blocker()) != null; } }
		public bool IsPlayerAdventureRigInputBlocked { get { return IsPlayerInputBlocked || _adventureRigInputBlockers.Find(blocker => blocker()) != null; } }
		public bool IsPlayerWhipInputBlocked { get { return IsPlayerInputBlocked || _whipInputBlockers.Find(blocker => blocker()) != null; } }
		public bool IsPuzzleInputBlocked { get { return _puzzleInputBlockers.Find(blocker => blocker()) != null; } }
		public bool IsMotionControllerDisabled { get { return _motionControllerDisablers.Find(blocker => blocker()) != null; } }
		public bool IsCharControllerDisabled { get { return _charControllerDisablers.Find(blocker => blocker()) != null; } }
		public bool IsAdvancedMovementBlocked { get { return IsPlayerInputBlocked || _advancedMovementBlockers.Find(blocker => blocker()) != null; } }
		/// <summary>
		/// Jump inherits both the advanced-movement and general blockers; for example, a single
		/// general blocker returning true blocks both run and jump.
		/// </summary>
		public bool IsJumpBlocked { get { return IsAdvancedMovementBlocked || _jumpInputBlockers.Find(blocker => blocker()) != null; } }

		void Awake() {
			// Registers the controller's own motion-state check as a whip blocker, so the whip
			// only works in the motion states that method allows.
			AddWhipInputBlocker(IsWhipMotionInputBocked);
		}

		public void Initialize(UserSettings userSettings, CharacterMotionSystemBehaviour motionSystem, ThirdPersonCameraBehaviour thirdPersonCamera, IWhipController whipController, InteractableController whipTargetsInteractableController, InteractableController interactableController, ITorch torch) {
			_userSettings = userSettings;
			_motionSystem = motionSystem;
			_thirdPersonCamera = thirdPersonCamera;
            _whipController = whipController;
			_whipTargetsInteractableController = whipTargetsInteractableController;
			_interactableController = interactableController;
			_torch = torch;

			// Any change to these settings re-runs ApplyUserSettings; OnDestroy removes these
			// handlers.
			_userSettings.InvertYAxis.changedEvent += HandlePlayerSettingsChanged;
			_userSettings.LookSensitivity.changedEvent += HandlePlayerSettingsChanged;

			ApplyUserSettings();

			// Set last, so Update stays idle until every collaborator has been assigned.
			_initialized = true;
		}

		/// <summary>
		/// Removes the self-registered whip blocker and clears _initialized, which makes Update
		/// return early.
		/// </summary>
		void OnDestroy() {
			if (_userSettings != null) {
				_userSettings.InvertYAxis.changedEvent -= HandlePlayerSettingsChanged;
				_userSettings.LookSensitivity.changedEvent -= HandlePlayerSettingsChanged;
			}

			RemoveWhipInputBlocker(IsWhipMotionInputBocked);
			
			_initialized = false;
		}

		private void ApplyUserSettings() {
			if (_thirdPersonCamera != null)
			{
				_thirdPersonCamera.ThirdPersonCamera.InvertYAxis = _userSettings.InvertYAxis.CurrentValue;
				_thirdPersonCamera.ThirdPersonCameraController.Sensitivity = _userSettings.LookSensitivity.CurrentValue;
			}
		}

		/// <summary>
		/// Each Add/Remove pair ignores duplicate and absent entries. Delegates compare equal when
		/// they wrap the same method on the same target, so adding the same method group twice
		/// leaves one entry.
		/// </summary>
		public void AddInputBlocker(isBlockingInput inputBlocker)
		{
			if (!_inputBlockers.Contains(inputBlocker))
			{
				_inputBlockers.Add(inputBlocker);
			}
		}

		public void RemoveInputBlocker(isBlockingInput inputBlocker)
		{
			if (_inputBlockers.Contains(inputBlocker))
			{
				_inputBlockers.Remove(inputBlocker);
			}
		}

		public void AddTorchInputBlocker(isBlockingInput inputBlocker)
		{
			if (!_torchInputBlockers.Contains(inputBlocker))
			{
				_torchInputBlockers.Add(inputBlocker);
			}
		}

		public void RemoveTorchInputBlocker(isBlockingInput inputBlocker)
		{
			if (_torchInputBlockers.Contains(inputBlocker))
			{
				_torchInputBlockers.Remove(inputBlocker);
			}
		}

		public void AddMotionControllerInputBlocker(isBlockingInput inputBlocker)
		{
			if (!_motionControllerInputBlockers.Contains(inputBlocker))
			{
				_motionControllerInputBlockers.Add(inputBlocker);
			}
		}

		public void RemoveMotionControllerInputBlocker(isBlockingInput inputBlocker)
		{
			if (_motionControllerInputBlockers.Contains(inputBlocker))
			{
				_motionControllerInputBlockers.Remove(inputBlocker);
			}
		}

		public void AddAdventureRigInputBlocker(isBlockingInput inputBlocker)
		{
			if (!_adventureRigInputBlockers.Contains(inputBlocker))
			{
				_adventureRigInputBlockers.Add(inputBlocker);
			}
		}

		public void RemoveAdventureRigInputBlocker(isBlockingInput inputBlocker)
		{
			if (_adventureRigInputBlockers.Contains(inputBlocker))
			{
				_adventureRigInputBlockers.Remove(inputBlocker);
			}
		}

		public void AddWhipInputBlocker(isBlockingInput inputBlocker)
		{
			if (!_whipInputBlockers.Contains(inputBlocker))
			{
				_whipInputBlockers.Add(inputBlocker);
			}
		}

		public void RemoveWhipInputBlocker(isBlockingInput inputBlocker)
		{
			if (_whipInputBlockers.Contains(inputBlocker))
			{
				_whipInputBlockers.Remove(inputBlocker);
			}
		}

		public void AddPuzzleInputBlocker(isBlockingInput inputBlocker)
		{
			if (!_puzzleInputBlockers.Contains(inputBlocker))
			{
				_puzzleInputBlockers.Add(inputBlocker);
			}
		}

		public void RemovePuzzleInputBlocker(isBlockingInput inputBlocker)
		{
			if (_puzzleInputBlockers.Contains(inputBlocker))
			{
				_puzzleInputBlockers.Remove(inputBlocker);
			}
		}

		public void AddCharControllerDisabler(isBlockingInput inputBlocker)
		{
			if (!_charControllerDisablers.Contains(inputBlocker))
			{
				_charControllerDisablers.Add(inputBlocker);
			}
		}

		public void RemoveCharControllerDisabler(isBlockingInput inputBlocker)
		{
			if (_charControllerDisablers.Contains(inputBlocker))
			{
				_charControllerDisablers.Remove(inputBlocker);
			}
		}

		public void AddMotionControllerDisabler(isBlockingInput inputBlocker)
		{
			if (!_motionControllerDisablers.Contains(inputBlocker))
			{
				_motionControllerDisablers.Add(inputBlocker);
			}
		}

		public void RemoveMotionControllerDisabler(isBlockingInput inputBlocker)
		{
			if (_motionControllerDisablers.Contains(inputBlocker))
			{
				_motionControllerDisablers.Remove(inputBlocker);
			}
		}

		public void AddAdvancedMovementBlocker(isBlockingInput inputBlocker)
		{
			if (!_advancedMovementBlockers.Contains(inputBlocker))
			{
				_advancedMovementBlockers.Add(inputBlocker);
			}
		}

		public void RemoveAdvancedMovementBlocker(isBlockingInput inputBlocker)
		{
			if (_advancedMovementBlockers.Contains(inputBlocker))
			{
				_advancedMovementBlockers.Remove(inputBlocker);
			}
		}

		public void AddJumpInputBlocker(isBlockingInput inputBlocker)
		{
			if (!_jumpInputBlockers.Contains(inputBlocker))
			{
				_jumpInputBlockers.Add(inputBlocker);
			}
		}

		public void RemoveJumpInputBlocker(isBlockingInput inputBlocker)
		{
			if (_jumpInputBlockers.Contains(inputBlocker))
			{
				_jumpInputBlockers.Remove(inputBlocker);
			}
		}

		private void Update() {
			if (!_initialized)
			{
                return;
			}

            var advancedMovementBlocked = IsAdvancedMovementBlocked;

            // These motion and camera flags are rewritten every frame from the blockers, so a
            // value set on them directly elsewhere is overwritten on the next Update.
            _motionSystem.CharacterMotionSystem.RunEnabled = !advancedMovementBlocked;
            _motionSystem.CharacterMotionSystem.JumpEnabled = !IsJumpBlocked;
            _motionSystem.CharacterMotionSystem.UseInput = !IsPlayerMotionControllerInputBlocked;
            _thirdPersonCamera.ThirdPersonCameraController.UseInput = !IsPlayerAdventureRigInputBlocked;

            // The disablers switch off the whole motion system component and the
            // CharacterController, not just their input.
            _motionSystem.enabled = !IsMotionControllerDisabled;
            _motionSystem.CharacterMotionSystem.CharacterController.enabled = !IsCharControllerDisabled;

            // Whip input is also skipped while the motion system has a queued action.
            if (!IsPlayerWhipInputBlocked && !_motionSystem.CharacterMotionSystem.HasQueuedAction)
			{
				UpdateWhipInput();
			}

			// Interact and torch input both sit behind the general blocker, and the torch also
			// needs its own combined check to pass.
			if (!IsPlayerInputBlocked)
			{
				UpdateInteractableInput();

				if (!IsPlayerTorchInputBlocked)
				{
					UpdateTorchInput();
				}
			}
		}
        
		/// <summary>
		/// Nothing happens, not even a plain throw, unless a whip targets controller was passed to
		/// Initialize and ThrowWhip was pressed this frame. A selected target that can be
		/// interacted with takes priority; otherwise the whip is thrown with a null argument if the
		/// whip controller allows it.
		/// </summary>
		private void UpdateWhipInput() {
			// If we have a targeted whip controller, interact with the selected target
			// Otherwise throw the whip normally
			if (_whipTargetsInteractableController != null && InputCacher.GetButtonDown(_throwWhipInputName)) {
				if (_whipTargetsInteractableController.SelectedView != null && _whipTargetsInteractableController.SelectedView.InteractableModel.CanInteract) {
					_whipTargetsInteractableController.SelectedView.InteractableModel.Interact();
				}
				else if(_whipController.CanThrow) {
                    _whipController.Throw(null);
                }
			}
		}

		/// <summary>
		/// Presses are ignored while the controller already has an interacting view, and they only
		/// act on a selected view whose model can interact.
		/// </summary>
		private void UpdateInteractableInput() {
			// Handle interactable input...
			if (_interactableController != null && _interactableController.InteractingView == null && InputCacher.GetButtonDown(_interactInputName)) {
				if (_interactableController.SelectedView != null && _interactableController.SelectedView.InteractableModel.CanInteract) {
					_interactableController.SelectedView.InteractableModel.Interact();
				}
			}
		}

		private void UpdateTorchInput() {
			// Presses during an equip or store blend are ignored, and a press only stores a torch
			// that is already equipped.
			if (_torch != null && !_torch.IsTransitioningEquipped) {
				if (InputCacher.GetButtonDown(_toggleEquipTorchInputName)) {
					if (_torch.IsEquipped) {
						_torch.Store();
					}
				}
			}
		}

		private bool IsWhipMotionInputBocked() {
			// Returns true (blocked) unless the character is in the based state, jumping, rope
			// swinging, or fully mounted on a MOUNT_TYPE_RHINO mount. For example, being mounted
			// on another mount type with no other listed state active gives true.
			return _motionSystem.BasedMotionState.IsActive == false && 
				(_motionSystem.MountedMotionState.IsActive == false || 
					_motionSystem.MountedMotionState.MountState != MountedCharacterMotionState.EMountState.Mounted || 
					_motionSystem.MountedMotionState.MountType != MotionSystemConfig.MOUNT_TYPE_RHINO) && 
				_motionSystem.JumpMotionState.IsActive == false && 
				_motionSystem.RopeSwingMotionState.IsActive == false;
		}

		private void HandlePlayerSettingsChanged(object sender, System.EventArgs e) {
			ApplyUserSettings();
		}
	}
}
