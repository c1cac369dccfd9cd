/*
 * Mounts the character to a pushable and stays executing until the pushable controller reports a
 * dismount or Stop is called. Both exits unsubscribe the dismount handler, clear IsExecuting and
 * raise doneEvent.
 */
using System;
using UnityEngine;
using Dravotec.Common.Pushables;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Command used to mount to a pushable object. Blocking.
	/// </summary>
	public class MountPushableCommand : ILatentCommand
	{
		public event ContextEventHandler<ILatentCommand> doneEvent;
		
		private IPushableController _pushableController;
		private IPushableMount _mount;
		private IPushable _pushable;

		public bool IsExecuting { get; private set; }

		public MountPushableCommand(IPushableController pushableController, IPushableMount mount, IPushable pushable)
		{
			if (pushableController == null) {
				throw new ArgumentNullException("pushableController");
			}
			
			if (mount == null) {
				throw new ArgumentNullException("mount");
			}
			
			if (pushable == null) {
				throw new ArgumentNullException("pushable");
			}
			
			_pushableController = pushableController;
			_mount = mount;
			_pushable = pushable;
		}
		

		public void Execute()
		{
			IsExecuting = true;
			
			// The handler is attached before Mount, so a dismount reported during Mount is still
			// caught.
			_pushableController.OnDismountedEvent += HandleDismountedEvent;
			
			// The command stays pending until the dismount event arrives, which is why it counts
			// as blocking.
			_pushableController.Mount(_mount, _pushable);
		}
		
		public void Update()
		{
		}
		
		public void Stop()
		{
			// Stop does not dismount the character; it only stops listening and reports
			// completion.
			_pushableController.OnDismountedEvent -= HandleDismountedEvent;
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}
		
		private void HandleDismountedEvent(IPushableController pushableController)
		{
			// Detaching here keeps a later dismount from raising doneEvent a second time.
			_pushableController.OnDismountedEvent -= HandleDismountedEvent;
			
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}
	}
}
