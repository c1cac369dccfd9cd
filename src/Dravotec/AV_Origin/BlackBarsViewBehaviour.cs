/*
 * Animates letterbox bars in and out around camera blends. Each frame a fraction moves toward 1 or
 * 0 over 1.5 seconds, is eased, and drives both the bars' vertical scale and the inverse alpha of
 * a fade group. Blend start and stop events from the camera blend system decide which way it
 * moves. That system is picked up once gameplay starts, and nothing animates until it is known.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class BlackBarsViewBehaviour : MonoBehaviour
	{
		private const float _barsTransitionTime = 1.5f;

		[SerializeField]
		private bool _showBarsFromStart;

		[SerializeField]
		private Transform[] _barTransforms;

		[SerializeField]
		private CanvasGroup _blackbarsFadeout;

		private CameraBlendSystem _cameraBlendSystem;

		private bool _shouldShowBars;

		private float _barsFraction;

		private bool _isInitialized;

		/// <summary>
		/// The bars are set to their configured start state at once, before any blend system
		/// exists, so the first rendered frame already shows or hides them.
		/// </summary>
		private void Awake()
		{
			EnableBars(_showBarsFromStart);
			if (_showBarsFromStart)
			{
				SetBarsProgress(1f);
			}
			else
			{
				SetBarsProgress(0f);
			}
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState)
			{
				_cameraBlendSystem = gameState.GameplayBehaviour.cameraBlendSystem;
				_cameraBlendSystem.OnBlendStartedEvent += HandleCameraBlendStartedEvent;
				_cameraBlendSystem.OnBlendStoppedEvent += HandleCameraBlendEndedEvent;
			});
		}

		private void OnDestroy()
		{
			if (_cameraBlendSystem != null)
			{
				_cameraBlendSystem.OnBlendStartedEvent -= HandleCameraBlendStartedEvent;
				_cameraBlendSystem.OnBlendStoppedEvent -= HandleCameraBlendEndedEvent;
			}
		}

		private void LateUpdate()
		{
			// On the first frame with a blend system, a blender that already wants bars snaps the
			// fraction to 1, so the bars appear without animating in.
			if (!_isInitialized)
			{
				if (_cameraBlendSystem == null)
				{
					return;
				}
				if (_cameraBlendSystem.HasCameraBlender && _cameraBlendSystem.CameraBlender.ShowBlackBars)
				{
					_shouldShowBars = true;
					_barsFraction = 1f;
				}
				_isInitialized = true;
			}
			// Example: at 60 fps the step is about 0.0111, so a full show or hide takes 90 frames.
			float step = Time.deltaTime / _barsTransitionTime;
			if (!_shouldShowBars)
			{
				step = 0f - step;
			}
			_barsFraction = Mathf.Clamp01(_barsFraction + step);
			if (_cameraBlendSystem.HasCameraBlender && _cameraBlendSystem.CameraBlender.ShowBlackBars)
			{
				// While the blender wants bars, the fraction never falls below the blend's
				// progress, so the bars keep pace with a fast blend.
				_barsFraction = Mathf.Max(_barsFraction, _cameraBlendSystem.CurrentBlendFraction);
			}
			// The bar objects are deactivated once the fraction drops to 0.01 or below.
			EnableBars(_barsFraction > 0.01f);
			SetBarsProgress(_barsFraction);
		}

		private void EnableBars(bool enabled)
		{
			for (int i = 0; i < _barTransforms.Length; i++)
			{
				_barTransforms[i].gameObject.SetActive(enabled);
			}
		}

		private void SetBarsProgress(float progress)
		{
			float barScale = Mathf.Clamp01(SmoothInterpolate.interpolate(progress));
			for (int i = 0; i < _barTransforms.Length; i++)
			{
				_barTransforms[i].localScale = new Vector3(_barTransforms[i].localScale.x, barScale, _barTransforms[i].localScale.z);
			}
			// The fade group's alpha mirrors the bar scale, so full bars give alpha 0 and no bars
			// give alpha 1.
			_blackbarsFadeout.alpha = 1f - barScale;
		}

		private void HandleCameraBlendStartedEvent(object sender, global::System.EventArgs e)
		{
			if (_cameraBlendSystem.HasCameraBlender && _cameraBlendSystem.CameraBlender.ShowBlackBars)
			{
				_shouldShowBars = true;
			}
		}

		private void HandleCameraBlendEndedEvent(object sender, global::System.EventArgs e)
		{
			_shouldShowBars = false;
		}
	}
}
