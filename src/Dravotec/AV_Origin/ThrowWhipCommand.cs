/*
 * Throws the whip at a target when the controller allows it, optionally blocking until the whip
 * model reports the throw completed. In non-blocking mode doneEvent is raised before Throw is
 * called. In blocking mode the completion handler calls Stop, which unsubscribes and raises
 * doneEvent.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Command which make character throw his whip.
	/// </summary>
	public class ThrowWhipCommand : ILatentCommand
	{
		public event ContextEventHandler<ILatentCommand> doneEvent;
		
		public bool IsExecuting { get; private set; }
		
		private readonly IWhipController _whipController;
		private readonly IWhipTarget _whipTarget;
		private readonly bool _blockTillThrowCompleted;
		
		public ThrowWhipCommand(IWhipController whipController, IWhipTarget whipTarget, bool blockTillThrowCompleted = false)
		{
			if (whipController == null) {
				throw new ArgumentNullException("whipController");
			}
			
			if (whipTarget == null) {
				throw new ArgumentNullException("whipTarget");
			}
			
			_whipController = whipController;
			_whipTarget = whipTarget;
			_blockTillThrowCompleted = blockTillThrowCompleted;
		}
		
		/// <summary>
		/// Throw the whip at the target if possible.
		/// </summary>
		public void Execute()
		{
			// When CanThrow is false, nothing is thrown and doneEvent is not raised.
			if (_whipController.CanThrow) {
				if (_blockTillThrowCompleted) {
					IsExecuting = true;
					// Subscribing before Throw means a completion reported during Throw is still
					// caught.
					_whipController.Model.OnThrowCompletedEvent += HandleThrowCompletedEvent;
				} else {
					IsExecuting = false;
					EventHelper.RaiseEvent(this, doneEvent);
				}
				
				_whipController.Throw(_whipTarget);
			}
		}

		public void Update()
		{
		}
		
		public void Stop()
		{
			_whipController.Model.OnThrowCompletedEvent -= HandleThrowCompletedEvent;
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}
		
		private void HandleThrowCompletedEvent(object sender, EventArgs e)
		{
			// Stop detaches the handler again; removing a handler that is no longer attached has
			// no effect in C#.
			_whipController.Model.OnThrowCompletedEvent -= HandleThrowCompletedEvent;
			Stop();
		}
	}
}
