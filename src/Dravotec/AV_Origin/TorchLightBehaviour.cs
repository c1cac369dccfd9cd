/*
 * Fades a child flickering light in and out with the main character torch: torch events only set a
 * target flag, and Update ramps the light's multiplier toward it, with an option to invert so the
 * light shows while the torch is out.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class TorchLightBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Header("Settings")]
        private bool _invert = false;

        [SerializeField]
        private ChildObjectFinderBehaviour _childObjectFinder;

        [SerializeField]
        private string _objectName;

        [SerializeField]
        private float _lightBlendTime = 0.5f;

        private ITorch _torch;
        private FlickeringLights _light;
        private bool _lightEnabled;

        private void Awake()
        {
            // The light starts dark, with the flag off and the multiplier at zero, so it does not
            // pop on before the first torch event.
            _light = _childObjectFinder.GetObject( _objectName ).GetComponent<FlickeringLights>();
            DisableLight();
            _light.Multiplier = 0.0f;
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _torch = gameState.MainCharacterTorch;

                _torch.OnTurnedOnEvent += this.HandleTorchTurnedOnEvent;
                _torch.OnTurnedOffEvent += this.HandleTorchTurnedOffEvent;
            });
        }

        private void OnDestroy()
        {
            if (_torch != null)
            {
                _torch.OnTurnedOnEvent -= this.HandleTorchTurnedOnEvent;
                _torch.OnTurnedOffEvent -= this.HandleTorchTurnedOffEvent;
            }
        }

        private void Update()
        {
            if (_light != null)
            {
                if (_light.Light != null)
                {
                    // Steps the multiplier by deltaTime / blend time toward 1 or 0 and clamps it;
                    // with 0.5 s, each 0.05 s frame moves it by 0.1, so a full fade takes half a
                    // second.
                    _light.Multiplier = Mathf.Clamp01(_light.Multiplier + Time.deltaTime / _lightBlendTime * (_lightEnabled ? 1 : -1));
                    // The Light component stays enabled while any multiplier remains, so it
                    // switches off only after the fade-out reaches zero.
                    bool enable = _light.Multiplier > 0.0f;
                    if (_light.Light.enabled != enable)
                    {
                        _light.Light.enabled = enable;
                    }
                }
            }
        }

        private void EnableLight()
        {
            _lightEnabled = true;
        }

        private void DisableLight()
        {
            _lightEnabled = false;
        }


        private void HandleTorchTurnedOnEvent( ITorch torch )
        {
            if (_invert)
            {
                DisableLight();
            }
            else
            {
                EnableLight();
            }
        }

        private void HandleTorchTurnedOffEvent( ITorch torch )
        {
            if (_invert)
            {
                EnableLight();
            }
            else
            {
                DisableLight();
            }
        }
    }
}
