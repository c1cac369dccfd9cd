/*
 * Adds minecart sounds on top of the default vehicle audio. After gameplay starts, it plays the
 * cooling clip whenever the spline vehicle raises OnCoolingWheels. While the vehicle is paused, it
 * fades the sway hinge source as well as the drive loop. Each override calls the base first, so
 * the default drive-loop behaviour stays unchanged.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class MinecartAudioBehaviour : DefaultVehicleAudioBehaviour
    {
        [SerializeField] private Transform swayHinge;
        [SerializeField] private AudioSource swayHingeSource;
        [SerializeField] private AudioClip coolingClip;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent(OnGameStateStarted, GameStartPriority.mixedPriorities);

            void OnGameStateStarted(GameState gameState)
            {
                vehicleBehaviour.OnCoolingWheels += HandleOnCoolingWheels;
            }

            // Play is skipped when the drive loop is already playing, as it normally is after
            // base.Start.
            StartPlayingAudioSource(driveLoopSource);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            vehicleBehaviour.OnCoolingWheels -= HandleOnCoolingWheels;
        }

        protected override void Update()
        {
            base.Update();

            if (vehicleBehaviour.Paused == true)
            {
                PauseAudioSource(swayHingeSource);

                return;
            }
        }

        private void HandleOnCoolingWheels(object sender, System.EventArgs e)
        {
            PlayAudioClip(coolingClip);
        }
    }
}
