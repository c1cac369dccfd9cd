/*
 * Mounts a character onto a ladder through the ladder controller and finishes at once. Execute
 * raises doneEvent right after Mount, IsExecuting is never set true, and Update and Stop do
 * nothing.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Command used to mount to a ladder. 
	/// </summary>
	public class MountLadderCommand : ILatentCommand
	{
		public event ContextEventHandler<ILatentCommand> doneEvent;
		
		private LadderController _ladderController;
		private CharacterMotionSystemBehaviour _characterToMount;
		private bool _mountFromTop;

		public bool IsExecuting { get; private set; }

		public MountLadderCommand(LadderController ladderController, CharacterMotionSystemBehaviour characterToMount, bool mountFromTop)
		{
			_ladderController = ladderController;
			_characterToMount = characterToMount;
			_mountFromTop = mountFromTop;
		}

		public void Execute()
		{
			_ladderController.Mount(_characterToMount, _mountFromTop);
			
			// Anything waiting on doneEvent is released within the same Execute call.
			EventHelper.RaiseEvent(this, doneEvent);
		}
		public void Update()
		{
		}
		public void Stop()
		{
		}
	}
}
