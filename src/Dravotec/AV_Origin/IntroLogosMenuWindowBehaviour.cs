/*
 * Plays a series of intro logos one after another, then moves on to the saving screen. Open resets
 * the index and shows the first logo. Each OnUpdate advances the current logo by scaled frame
 * time, fading its alpha along a curve and growing its scale; when progress reaches 1, the logo is
 * hidden and the next one is shown. After the last logo, the window requests INTRO_SAVING.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
	public class IntroLogosMenuWindowBehaviour : BaseMenuWindowBehaviour
	{
		[SerializeField] private CanvasGroup _logoAlphaGroup;

		/// <summary>
		/// By default the alpha rises over the first 15% of a logo's time, holds, then falls over
		/// the last 15%; at 3 s per logo, that is 0.45 s each way.
		/// </summary>
		[Header("Settings")]
		[SerializeField] private AnimationCurve _alphaAnimationCurve = new AnimationCurve(
				new Keyframe(0f, 0f),
				new Keyframe(0.15f, 1f),
				new Keyframe(0.85f, 1f),
				new Keyframe(1f ,0f));
		[SerializeField] private float _timePerLogo = 3f;
		[SerializeField] private float _logoFinalScale = 1.25f;
		[SerializeField] private RectTransform[] _logoObjects = new RectTransform[0];

		protected override int SelfMenuStateID { get { return (int)EStateList.INTRO_POWERED_BY_DATA88; } }
		protected override int BackMenuStateID { get { return SelfMenuStateID; } }
		protected override GameObject DefaultSelectedGameObject { get { return null; } }

		private int _currentLogoIndex;
		private float _currentLogoProgress;

		protected override void Awake()
		{
			base.Awake();
		}

		public override void Open()
		{
			base.Open();

			_currentLogoIndex = -1;
			SetNextLogo();
		}

		public override int OnUpdate()
		{
			UpdateLogoProgress();

			return base.OnUpdate();
		}

		private void UpdateLogoProgress()
		{
			_currentLogoProgress += Time.deltaTime / _timePerLogo;
			if (_currentLogoProgress >= 1f)
			{
				SetNextLogo();
			}
			else
			{
				UpdateProgress(_currentLogoProgress);
			}
		}

		private void UpdateProgress(float currentProgress)
		{
			_logoAlphaGroup.alpha = Mathf.Clamp01(_alphaAnimationCurve.Evaluate(currentProgress));

			if (_currentLogoIndex >= 0 && _currentLogoIndex < _logoObjects.Length)
			{
				// Example: halfway through a logo with a final scale of 1.25, the scale is 1.125.
				float currentScale = Mathf.Lerp(1, _logoFinalScale, currentProgress);
				_logoObjects[_currentLogoIndex].localScale = new Vector3(currentScale, currentScale, currentScale);
			}
		}

		private void SetNextLogo()
		{
			//Close current logo
			if (_currentLogoIndex >= 0 && _currentLogoIndex < _logoObjects.Length)
			{
				_logoObjects[_currentLogoIndex].gameObject.SetActive(false);
			}

			++_currentLogoIndex;
			if (_currentLogoIndex >= _logoObjects.Length)
			{
				// Progress is not reset here, so later updates repeat this request, and
				// SetNextMenuState drops it while a fade runs. With an empty array the first
				// request comes during the fade-in from Open, and later updates retry it.
				SetNextMenuState((int)EStateList.INTRO_SAVING);
			}
			else
			{
				_logoObjects[_currentLogoIndex].gameObject.SetActive(true);

				_currentLogoProgress = 0f;
				UpdateProgress(_currentLogoProgress);
			}
		}
	}
}
