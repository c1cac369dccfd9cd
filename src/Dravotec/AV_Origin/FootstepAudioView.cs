/*
 * Plays footstep sounds for a FootstepController. Start subscribes to its left and right events,
 * and OnDestroy removes those handlers. Each step that hit ground plays the next clip for its
 * surface through that foot's own AudioSource. Surface settings arrive only when gameplay starts,
 * so steps before then make no sound.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class FootstepAudioView : MonoBehaviour
    {
        [SerializeField]
        private FootstepController _footstepController;

        [SerializeField]
        private AudioSource _leftFootAudioSource;

        [SerializeField]
        private AudioSource _rightFootAudioSource;

        private FootstepSurfaceSettings _footstepSettings;

        private void Awake()
        {
            
        }
        private void Start()
        {
            _footstepController.OnLeftFootstepEvent += HandleOnLeftFootstepEvent;
            _footstepController.OnRightFootstepEvent += HandleOnRightFootstepEvent;

            // The settings are assigned only from this callback, and until it runs
            // PlayFootstepAudio returns early.
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) => 
            {
                _footstepSettings = gameState.GameplayBehaviour.footstepSurfaceSettings;
            });
        }

        private void OnDestroy()
        {
            _footstepController.OnLeftFootstepEvent -= HandleOnLeftFootstepEvent;
            _footstepController.OnRightFootstepEvent -= HandleOnRightFootstepEvent;
        }

        private void PlayFootstepAudio(AudioSource audioSource, bool hitGround, string surface)
        {
            if (!hitGround || _footstepSettings == null)
            {
                return;
            }

            // GetAudio cycles through the clips set for the surface, and logs a warning and
            // returns null for an unknown surface.
            AudioClip clip = _footstepSettings.GetAudio(surface);
            if (clip == null)
            {
                return;
            }

            // PlayOneShot layers the clip over anything the source is already playing instead of
            // replacing it.
            audioSource.PlayOneShot(clip);
        }

        private void HandleOnLeftFootstepEvent(object sender, FootstepEventArgs e)
        {
            PlayFootstepAudio(_leftFootAudioSource, e.HitGround, e.SurfaceTag);
        }

        private void HandleOnRightFootstepEvent(object sender, FootstepEventArgs e)
        {
            PlayFootstepAudio(_rightFootAudioSource, e.HitGround, e.SurfaceTag);
        }
    }
}
