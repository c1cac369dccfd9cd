/*
 * Triggers a screen shake with the serialized duration and intensity. The ScreenShakeSystem is
 * captured when gameplay starts.
 */
using UnityEngine;
using Dravotec;

namespace Dravotec.AV_Origin {
    public class ShakeScreenCommandBehaviour : CommandBehaviour {

        [SerializeField]
        private float _shakeDuration = 1.5f;
        [SerializeField]
        private float _shakeIntensity = 1f;

        private ScreenShakeSystem _screenShakeSystem;

        protected override void Start() {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((gameState) => { 
                _screenShakeSystem = gameState.ScreenShakeSystem;
            });
        }

        protected override void DoExecute() {
            // If this runs before gameplay has started, no system has been captured yet, and the
            // shake is skipped rather than queued.
            if(_screenShakeSystem != null) {
                _screenShakeSystem.Activate(_shakeDuration, _shakeIntensity);
            }
        }

    }
}
