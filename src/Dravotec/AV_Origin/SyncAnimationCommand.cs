using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Command for syncing Animator state with animation spline. It computes UNormalized sample time
	/// and plays given spline on that basis.
	/// </summary>
	public class SyncAnimationCommand : ICommand
	{
		private readonly Animator animator;
		private readonly AVSyncedAnimation syncedAnimation;
		
		public SyncAnimationCommand(Animator animator, AVSyncedAnimation syncedAnimation)
		{
			this.animator = animator;
			this.syncedAnimation = syncedAnimation;
		}
		
		public void Execute()
		{
			// Seconds into the clip = normalizedTime × length, for example 0.5 × 4s = 2s. It is
			// read from layer 0 only. normalizedTime keeps growing on loops, so the value can
			// exceed the length.
			syncedAnimation.Play(animator.GetCurrentAnimatorStateInfo(0).normalizedTime * animator.GetCurrentAnimatorStateInfo(0).length);
		}
		
	}
}
