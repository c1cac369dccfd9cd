/*
 * Base for components that react to stealth detections. Start subscribes once gameplay starts and
 * passes each detection's actor and volume to the subclass, and OnDestroy unsubscribes, so
 * overrides of either must call the base.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public abstract class StealthDetectedBehaviour : MonoBehaviour
	{
		private StealthSystem _stealthSystem;

		protected abstract void OnStealthActorDetected(IStealthActor actor, IStealthVolume volume);

		protected virtual void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
			{
				_stealthSystem = gameState.StealthSystem;
				_stealthSystem.OnActorDetected += HandleStealthActorDetected;
			});
		}

		protected virtual void OnDestroy()
		{
			if (_stealthSystem != null)
			{
				_stealthSystem.OnActorDetected -= HandleStealthActorDetected;
			}
		}

		private void HandleStealthActorDetected(object sender, StealthDetectionEventArgs e)
		{
			OnStealthActorDetected(e.DetectedActor, e.DetectionVolume);
		}
	}
}
