/*
 * Declares a whip that is thrown at a target and pulled back, with events for the start, progress
 * and completion of each phase, and the target interface it can reach.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public interface IWhipModel
	{
		IWhipTarget CurrentTarget { get; }
		IWhipTarget LastTarget { get; }
		bool CanThrow { get; }
		bool IsReturned { get; }

		event EventHandler<EventArgs> OnBeginThrowEvent;
		event EventHandler<EventArgs> OnBeginDelayedThrowEvent;
		event EventHandler<ProgressEventArgs> OnThrowProgressEvent;
		event EventHandler<EventArgs> OnThrowCompletedEvent;
		event EventHandler<EventArgs> OnBeginReturnEvent;
		event EventHandler<ProgressEventArgs> OnReturnProgressEvent;
		event EventHandler<EventArgs> OnReturnCompletedEvent;

		float DistanceToTarget( Vector3 target );
		void Throw( IWhipTarget target );
		void Return();
		void ReturnInstant();
		/// <summary>
		/// Takes no time argument, unlike IValueLerper.OnUpdate, so any timing must come from the
		/// implementer.
		/// </summary>
		void OnUpdate();
	}

	public interface IWhipTarget
	{
		bool IsAttachable { get; }
		Vector3 Position { get; }
		float ThrowWhipSpeedModifier { get; }
		/// <summary>
		/// Receives an IWhipController, a type separate from IWhipModel.
		/// </summary>
		void OnTargetReached( IWhipController controller );
	}
}
