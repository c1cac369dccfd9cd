/*
 * Drives a spline vehicle's engine sound. Start begins the drive loop at a random offset. Once
 * gameplay starts, it also hooks the controller's entered event so the start clip plays once
 * through mainSource. Each frame, Update shapes the loop from the vehicle's speed: while paused it
 * fades the volume down, while moving it maps speed to a clamped pitch and volume, and while
 * stopped it mutes the loop without stopping it. Subclasses extend Start, Update and OnDestroy and
 * reuse the protected helpers.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DefaultVehicleAudioBehaviour : MonoBehaviour
    {
        [SerializeField] protected SplineVehicleBehaviour vehicleBehaviour;
        [SerializeField] protected AudioSource mainSource;
        [SerializeField] protected AudioSource driveLoopSource;
        [SerializeField] protected AudioClip startClip;

        private readonly float minVolume = 0.7f;
        private readonly float maxVolume = 1f;

        private readonly float minPitch = 0.7f;
        private readonly float maxPitch = 1.3f;

        protected virtual void Start()
        {
            // VehicleController stays null until SplineVehicleBehaviour's own gameplay-started
            // callback assigns it, so the subscription waits for gameplay to start rather than
            // happening directly in Start.
            GameBehaviour.SubscribeGameplayStartedEvent(OnGameStateStarted, GameStartPriority.mixedPriorities);

            void OnGameStateStarted(GameState gameState)
            {
                vehicleBehaviour.VehicleController.OnVehicleEnteredEvent += HandleOnVehicleEnteredEvent;
            }

            StartPlayingAudioSource(driveLoopSource);

            if (driveLoopSource.clip != null)
            {
                // Starting at a random point of the clip offsets several vehicles that share the
                // same loop from one another.
                driveLoopSource.time = Random.Range(0f, driveLoopSource.clip.length);
            }
        }

        protected virtual void OnDestroy()
        {
            if (vehicleBehaviour != null && vehicleBehaviour.VehicleController != null)
            {
                vehicleBehaviour.VehicleController.OnVehicleEnteredEvent -= HandleOnVehicleEnteredEvent;
            }
        }

        protected virtual void Update()
        {
            if (vehicleBehaviour.Paused == true)
            {
                PauseAudioSource(driveLoopSource);

                return;
            }

            if (vehicleBehaviour.Vehicle != null && vehicleBehaviour.Vehicle.IsMoving == true)
            {
                if (driveLoopSource.isPlaying == true)
                {
                    // Speed is compared with half the maximum plus the minimum. With MaxVelocity
                    // 100 and MinVelocity 1 that reference is 51, so speed 40 gives pitch 0.78 and
                    // volume 1.27, clamped to 1. Speed 70 gives pitch 1.37, clamped to 1.3, and
                    // volume 0.73.
                    float maxVelocity = vehicleBehaviour.Vehicle.MaxVelocity * 0.5f + vehicleBehaviour.Vehicle.MinVelocity;

                    float pitch = vehicleBehaviour.Vehicle.Speed / maxVelocity;
                    float volume = maxVelocity / (vehicleBehaviour.Vehicle.Speed + 0.01f);

                    driveLoopSource.pitch = Mathf.Clamp(pitch, minPitch, maxPitch);
                    driveLoopSource.volume = Mathf.Clamp(volume, minVolume, maxVolume);
                }
            }
            else
            {
                if (driveLoopSource.isPlaying == true)
                {
                    // Setting the volume to 0 instead of calling Stop keeps the loop's position
                    // and leaves isPlaying true, so the moving branch can bring it back just by
                    // setting pitch and volume.
                    driveLoopSource.volume = 0;
                }
            }
        }

        protected void StartPlayingAudioSource(AudioSource source)
        {
            if (driveLoopSource.isPlaying == false)
                driveLoopSource.Play();
        }

        protected void PauseAudioSource(AudioSource source)
        {
            // Each call lowers the volume by 0.005 until it is 0.1 or less; called once per frame,
            // going from 1 down takes about 180 frames, and playback never stops.
            if (source.volume > 0.1f)
                source.volume -= 0.005f;

        }

        protected void PlayAudioClip(AudioClip clip)
        {
            if (clip != null && mainSource != null)
            {
                mainSource.volume = 1;
                mainSource.PlayOneShot(clip);
            }
        }

        private void HandleOnVehicleEnteredEvent(ISplineVehicleController e)
        {
            PlayAudioClip(startClip);
        }
    }
}
