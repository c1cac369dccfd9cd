/*
 * Drives a float property on a child renderer's material so it glows with the main character
 * torch: torch events set a target flag and Update ramps the value between a minimum and a
 * maximum, optionally inverted.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class TorchMatGlowBehaviour : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField]
        private bool _invert;

        [SerializeField]
        private ChildObjectFinderBehaviour _childObjectFinder;

        [SerializeField]
        private string _objectName;

        [SerializeField]
        private string _materialPropertyName = string.Empty;

        [SerializeField]
        private float _blendTime = 0.5f;

        [SerializeField]
        private float _maxValue = 0.5f;

        [SerializeField]
        private float _minValue;

        private ITorch _torch;
        private Material _material;
        private bool _glowEnabled;
        private float _effectValue;

        private void Awake()
        {
            var obj = _childObjectFinder.GetObject(_objectName);
            var renderer = obj.GetComponent<Renderer>();
            // Renderer.material gives this renderer its own material instance, so the value
            // changes only this object.
            _material = renderer.material;
            DisableEffect();
            // Starts at the minimum with the glow off, as for an unlit torch.
            _effectValue = _minValue;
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
            // Moves by deltaTime / blend time toward the max or min and clamps there; with blend
            // 0.5, min 0 and max 0.5 the value rises 2 per second, so it reaches full glow in 0.25
            // s.
            _effectValue = Mathf.Clamp( _effectValue + Time.deltaTime / _blendTime * (_glowEnabled ? 1 : -1), _minValue, _maxValue );
            // Written every frame, even when the value has settled.
            _material.SetFloat( _materialPropertyName, _effectValue );
        }

        private void EnableEffect()
        {
            _glowEnabled = true;
        }

        private void DisableEffect()
        {
            _glowEnabled = false;
        }


        private void HandleTorchTurnedOnEvent(ITorch torch)
        {
            if (_invert)
            {
                DisableEffect();
            }
            else
            {
                EnableEffect();
            }
        }

        private void HandleTorchTurnedOffEvent(ITorch torch)
        {
            if (_invert)
            {
                EnableEffect();
            }
            else
            {
                DisableEffect();
            }
        }
    }
}
