using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Command for mounting a character to some target. This custom command is
	/// needed because of specific way in which bipedalArms mounting works. Instead
	/// of entering a mounting state and starting animation it just forces IK pass 
	/// to adjust target and character parent.
	/// 
	/// This command handle mounting on static(climbing) and dynamic target(cart).
	/// In that case it just execute all commands that need to be run after mounting
	/// additionally.
	/// 
	/// IMPORTANT: This is different from MountCharacterToPointCommand.
	/// </summary>
	public class MountCharacterAnimationCommand : ILatentCommand
	{
		public event ContextEventHandler<ILatentCommand> doneEvent;
		
		private readonly ICharacterMotionSystem _characterMotionSystem;
		private readonly MountCharacterMotionState _mountState;
		private readonly int _mountType;
		private readonly InteractableMountBehaviour.InteractableMount _mountData;
		private readonly ILatentCommand[] _postMountCommands;
		
		private bool _isMounting = false;

		public MountCharacterAnimationCommand(ICharacterMotionSystem characterMotionSystem, MountCharacterMotionState mountState, int mountType, InteractableMountBehaviour.InteractableMount mountData, ILatentCommand[] postMountCommands)
		{
			if (characterMotionSystem == null) {
				throw new ArgumentNullException("characterMotionSystem");
			}
			
			if (mountState == null) {
				throw new ArgumentNullException("mountState");
			}
			
			if (mountData == null) {
				throw new ArgumentNullException("mountData");
			}
			
			if (postMountCommands == null) {
				throw new ArgumentNullException("postMountCommands");
			}
			
			_characterMotionSystem = characterMotionSystem;
			_mountState = mountState;
			_mountType = mountType;		
			_mountData = mountData;
			_postMountCommands = postMountCommands;
		}



		public bool IsExecuting { get; set; }
		
		private bool HasActiveCommands {
			get {
				for (int i = 0; i < _postMountCommands.Length; ++i) {
					if (_postMountCommands[i].IsExecuting) {
						return true;
					}
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// Enter mounting state and start animation.
		/// </summary>
		public void Execute()
		{
			if (IsExecuting == true) {
				throw new InvalidOperationException ("Unable to execute command when IsExecuting is true.");
			}
			
			// The mount point and rotation are derived from the character's current position, so
			// they are read just before the mount attempt.
			Vector3 position = _characterMotionSystem.CharacterController.transform.position;
			// When TryMountToPoint refuses, doneEvent is raised at once and IsExecuting stays
			// false, so the caller never waits on a mount that did not start.
			if (_mountState.TryMountToPoint(_mountType, _mountData.GetMountPosition(position), _mountData.GetMountRotation(position))) {
				// The handler is attached only after a successful mount attempt. It removes itself
				// on the first finished event, so one Execute triggers one post-mount run.
				_mountState.OnFinishedMountingToPointEvent += HandleFinishedMountingEvent;
				
				IsExecuting = true;
				// While _isMounting is true, Update cannot report completion even though no
				// post-mount command is running yet.
				_isMounting = true;

			} else {
				EventHelper.RaiseEvent(this, doneEvent);
			}
		}
		
		/// <summary>
		/// Update post mounting commands.
		/// </summary>
		public void Update()
		{
			// Only post-mount commands that are still executing are ticked. Commands that finished
			// during Execute are skipped.
			for (int i = 0; i < _postMountCommands.Length; ++i) {
				if (_postMountCommands[i].IsExecuting) {
					_postMountCommands[i].Update();
				}
			}
			
			// Completion needs the mount to have finished and every post-mount command to be idle.
			// With an empty array this happens on the first Update after mounting ends.
			if (IsExecuting && !_isMounting && !HasActiveCommands) {
				IsExecuting = false;
				EventHelper.RaiseEvent(this, doneEvent);
			}
		}
		
		/// <summary>
		/// Stop executing. Raise doneEvent. 
		/// </summary>
		public void Stop()
		{
			// Stop detaches the finished-mount handler and leaves the post-mount commands running.
			// It clears the flags and notifies listeners.
			_mountState.OnFinishedMountingToPointEvent -= HandleFinishedMountingEvent;
			_isMounting = false;
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}

		/// <summary>
		/// The mountType argument is ignored, so any finished mount on this state ends the wait.
		/// </summary>
		private void HandleFinishedMountingEvent(int mountType)
		{
			_mountState.OnFinishedMountingToPointEvent -= HandleFinishedMountingEvent;
			
			_isMounting = false;
			
			// Execute post mount commands.
			for (int i = 0; i < _postMountCommands.Length; ++i) {
				_postMountCommands[i].Execute ();
			}
		}
	}
}
