/*
 * Defers running a wrapped command until the animator wrapper raises its pickup event. Execute
 * subscribes and marks the command executing. The handler unsubscribes, runs the command once and
 * raises doneEvent, while Stop cancels without running it.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class OnPickupEventCommand : ILatentCommand
	{
		public event ContextEventHandler<ILatentCommand> doneEvent;
		
		public bool IsExecuting { get; private set; }
		
		private readonly AnimatorWrapper _animatorWrapper;
		private readonly ICommand _command;
		
		public OnPickupEventCommand(AnimatorWrapper animatorWrapper, ICommand command)
		{
			if (animatorWrapper == null) {
				throw new ArgumentNullException("animatorWrapper");
			}
			
			if (command == null) {
				throw new ArgumentNullException("command");
			}
			
			_animatorWrapper = animatorWrapper;
			_command = command;
		}
		
		public void Execute()
		{
			_animatorWrapper.OnPickupEvent += HandlePickupEvent;
			IsExecuting = true;
		}

		private void HandlePickupEvent(object sender, EventArgs e)
		{
			// Unsubscribing first means each Execute runs the wrapped command at most once, even
			// if the animation fires several pickup events.
			_animatorWrapper.OnPickupEvent -= HandlePickupEvent;
			
			_command.Execute();
			
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}

		public void Update()
		{
		}
		public void Stop()
		{
			// Stopping early removes the pickup subscription, so a later pickup event does not
			// run the command.
			_animatorWrapper.OnPickupEvent -= HandlePickupEvent;
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}
	}
}
