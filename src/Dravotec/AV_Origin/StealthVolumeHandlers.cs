/*
 * Holds the stealth registries of actors, safe volumes and detection volumes, which can be added
 * and removed at any time. On each OnUpdate call, if every enabled condition passes, it raises
 * OnActorDetected for each actor that is outside all safe volumes but inside a detection volume.
 * The event repeats on every update for as long as the actor stays inside, and its sender is the
 * actor.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class StealthDetectionEventArgs : EventArgs
	{
		/// <summary>
		/// Both values are required, so handlers can use them without null checks.
		/// </summary>
		public StealthDetectionEventArgs(IStealthActor detectedActor, IStealthVolume detectionVolume)
		{
			if (detectedActor == null)
			{
				throw new ArgumentNullException("detectedActor");
			}
			if (detectionVolume == null)
			{
				throw new ArgumentNullException("detectionVolume");
			}
			
			DetectedActor = detectedActor;
			DetectionVolume = detectionVolume;
		}

		public IStealthActor DetectedActor { get; private set; }
		public IStealthVolume DetectionVolume { get; private set; }
	}

	public class StealthSystem
	{
		private readonly ICondition[] _enabledConditions;
		private readonly System.Collections.Generic.List<IStealthActor> _actors;
		private readonly System.Collections.Generic.List<IStealthVolume> _safeVolumes;
		private readonly System.Collections.Generic.List<IStealthVolume> _detectionVolumes;

#pragma warning disable 0067
		public event EventHandler<StealthDetectionEventArgs> OnActorDetected;
#pragma warning restore 0067

		public StealthSystem(ICondition[] enabledConditions)
		{
			if (enabledConditions == null)
			{
				throw new ArgumentNullException("enabledConditions");
			}

			_enabledConditions = enabledConditions;
			_actors = new System.Collections.Generic.List<IStealthActor>();
			_safeVolumes = new System.Collections.Generic.List<IStealthVolume>();
			_detectionVolumes = new System.Collections.Generic.List<IStealthVolume>();
		}

		public void AddActor(IStealthActor actor)
		{
			if (actor == null)
			{
				throw new ArgumentNullException("actor");
			}
			// For all three lists, duplicates are ignored and removing an unregistered item does
			// nothing.
			if (!_actors.Contains(actor))
			{
				_actors.Add(actor);
			}
		}

		public void RemoveActor(IStealthActor actor)
		{
			if (actor == null)
			{
				throw new ArgumentNullException("actor");
			}

			_actors.Remove(actor);
		}

		public void AddSafeVolume(IStealthVolume volume)
		{
			if (volume == null)
			{
				throw new ArgumentNullException("volume");
			}
			if (!_safeVolumes.Contains(volume))
			{
				_safeVolumes.Add(volume);
			}
		}

		public void RemoveSafeVolume(IStealthVolume volume)
		{
			if (volume == null)
			{
				throw new ArgumentNullException("volume");
			}

			_safeVolumes.Remove(volume);
		}

		public void AddDetectionVolume(IStealthVolume volume)
		{
			if (volume == null)
			{
				throw new ArgumentNullException("volume");
			}
			if (!_detectionVolumes.Contains(volume))
			{
				_detectionVolumes.Add(volume);
			}
		}

		public void RemoveDetectionVolume(IStealthVolume volume)
		{
			if (volume == null)
			{
				throw new ArgumentNullException("volume");
			}

			_detectionVolumes.Remove(volume);
		}

		public void OnUpdate()
		{
			// Any failing condition skips the whole update, while an empty array never blocks it.
			for (int i = 0; i < _enabledConditions.Length; i++)
			{
				if (!_enabledConditions[i].Passes)
				{
					return;
				}
			}

			for (int i = 0; i < _actors.Count; i++)
			{
				var actor = _actors[i];
				// A safe volume overrides every detection volume, so an actor inside both is not
				// reported.
				if (IsInVolume(_safeVolumes, actor) == null)
				{
					var detectedVolume = IsInVolume(_detectionVolumes, actor);
					if (detectedVolume != null)
					{
						OnDetection(actor, detectedVolume);
					}
				}
			}
		}

		private IStealthVolume IsInVolume(System.Collections.Generic.List<IStealthVolume> volumes, IStealthActor actor)
		{
			// Returns the first match in registration order. With overlapping detection volumes,
			// the earliest added one is reported, and at most one event is raised per actor per
			// update.
			for (int i = 0; i < volumes.Count; i++)
			{
				if (volumes[i].IsInVolume(actor))
				{
					return volumes[i];
				}
			}

			return null;
		}

		// ReSharper disable once UnusedParameter.Local
		private void OnDetection(IStealthActor actor, IStealthVolume detectionVolume)
		{
			EventHelper.RaiseEvent(actor, OnActorDetected, new StealthDetectionEventArgs(actor, detectionVolume));
		}
	}
}
