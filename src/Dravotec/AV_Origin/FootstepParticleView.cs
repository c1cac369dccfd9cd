/*
 * Shows footstep particle effects for a FootstepController. Start subscribes to both foot events,
 * and OnDestroy removes those handlers. Each step that hit ground takes a pooled particle system
 * for its surface, moves it to the raycast hit point and plays it. Surface settings arrive only
 * when gameplay starts, and before then steps show nothing.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class FootstepParticleView : MonoBehaviour
    {
        [SerializeField]
        private FootstepController _footstepController;

        private FootstepSurfaceSettings _footstepSettings;

        private void Awake()
        {
            
        }

        private void Start()
        {
            _footstepController.OnLeftFootstepEvent += HandleOnLeftFootstepEvent;
            _footstepController.OnRightFootstepEvent += HandleOnRightFootstepEvent;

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

        private void PlayFootstepParticle(bool hitGround, string surface, RaycastHit hit)
        {
            if (!hitGround || _footstepSettings == null)
            {
                return;
            }

            // This returns null for an unknown surface, a surface without a prefab, or a pool
            // whose instances are all in use.
            ParticleSystem ps = _footstepSettings.GetParticleSystem(surface);
            if (ps == null)
            {
                return;
            }

            Transform particleTransform = ps.transform;
            // The hit point comes from the shared event arguments. For steps that named a surface
            // directly, it is whatever an earlier raycast stored.
            particleTransform.position = hit.point;
            // Playing with children included also starts nested systems, and the pool frees the
            // instance once it stops playing.
            ps.Play(true);
        }

        private void HandleOnLeftFootstepEvent(object sender, FootstepEventArgs e)
        {
            PlayFootstepParticle(e.HitGround, e.SurfaceTag, e.RaycastHit);
        }

        private void HandleOnRightFootstepEvent(object sender, FootstepEventArgs e)
        {
            PlayFootstepParticle(e.HitGround, e.SurfaceTag, e.RaycastHit); 
		}
	}
}
