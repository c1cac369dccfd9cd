/*
 * Drives a dissolve effect on a shared UI material together with a fade of several canvas groups.
 * A start call resets the timers. Update then moves the dissolve amount from 1 to 0 going inwards,
 * or from 0 to 1 going outwards, over dissolveTime. Once the dissolve passes a set fraction, a
 * single alpha fade runs over fadeTime. The inward animation starts at Awake, with the groups made
 * transparent first.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class UIDissolveAnimationController : MonoBehaviour
	{
		private const string DISSOLVE_PROPERTY_NAME = "_DissolveAmount";

		[SerializeField]
		[Header("Components")]
		private Material targetMaterial;

		[SerializeField]
		private CanvasGroup[] fadeGroups;

		[SerializeField]
		[Header("Settings")]
		private float dissolveTime = 2f;

		[SerializeField]
		private float fadeTime = 0.2f;

		[SerializeField]
		[Range(0f, 1f)]
		private float fadeOutOffsetFraction = 0.1f;

		[Range(0f, 0.5f)]
		[SerializeField]
		private float fadeInOffsetFraction = 0.5f;

		private float animationTimeRemaining;

		private float fadeTimeRemaining;

		private bool inwards;

		private bool hasFaded;

		public bool IsAnimating => animationTimeRemaining > 0f;

		public bool IsFading => fadeTimeRemaining > 0f;

		private void Awake()
		{
			// A missing property only logs an error; the animation still runs.
			if (!targetMaterial.HasProperty("_DissolveAmount"))
			{
				Debug.LogError("Unsupported shader");
			}
			StartAnimationInwards();
		}

		public void StartAnimationInwards()
		{
			for (int i = 0; i < fadeGroups.Length; i++)
			{
				fadeGroups[i].alpha = 0f;
			}
			inwards = true;
			StartAnimation();
		}

		public void StartAnimationOutwards()
		{
			inwards = false;
			StartAnimation();
		}

		private void Update()
		{
			if (IsAnimating)
			{
				animationTimeRemaining -= Time.deltaTime;
				// Time isn't clamped, so on the last frame the fraction can go slightly past 1.
				float dissolveFraction = 1f - animationTimeRemaining / dissolveTime;
				targetMaterial.SetFloat("_DissolveAmount", inwards ? (1f - dissolveFraction) : dissolveFraction);
				if (!hasFaded)
				{
					// Example: with fadeInOffsetFraction 0.5 the inward fade starts halfway
					// through the dissolve; outwards, with 0.1, it starts after 10% of it.
					if (inwards && dissolveFraction > 1f - fadeInOffsetFraction)
					{
						StartFade();
					}
					else if (!inwards && dissolveFraction > fadeOutOffsetFraction)
					{
						StartFade();
					}
				}
			}
			if (IsFading)
			{
				fadeTimeRemaining -= Time.deltaTime;
				float fadeFraction = 1f - fadeTimeRemaining / fadeTime;
				for (int i = 0; i < fadeGroups.Length; i++)
				{
					fadeGroups[i].alpha = (inwards ? fadeFraction : (1f - fadeFraction));
				}
			}
		}

		private void StartAnimation()
		{
			// Clearing hasFaded and the fade timer lets a restart mid-animation fade again from
			// the threshold.
			hasFaded = false;
			fadeTimeRemaining = 0f;
			animationTimeRemaining = dissolveTime;
		}

		private void StartFade()
		{
			hasFaded = true;
			fadeTimeRemaining = fadeTime;
		}
	}
}
