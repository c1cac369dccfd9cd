/*
 * Once the game behaviour is initialised, adds a Colorful BrightnessContrastGamma effect to this
 * object and gives it its shader by name. It sets the effect's gamma from the user setting, and
 * sets it again on each change. OnDestroy detaches the handler and destroys the added effect.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class GammaSettingsCorrection : MonoBehaviour
	{
		FloatSetting _gammaSetting;
		Colorful.BrightnessContrastGamma _postProcessEffect;

		// Use this for initialization
		void Start ()
		{
			GameBehaviour.SubscribeGameBehaviourInitializedEvent(gameBehaviour =>
			{
				_gammaSetting = gameBehaviour.UserSettings.Gamma;
				_gammaSetting.changedEvent += HandleGammaChangedEvent;

				_postProcessEffect = gameObject.AddComponent<Colorful.BrightnessContrastGamma>();
                _postProcessEffect.Shader = Shader.Find("Hidden/Colorful/Brightness Contrast Gamma");

                SetGamma();
			});
		}

		void OnDestroy()
		{
			// Both null checks cover the case where the object is destroyed before the initialised
			// callback has run.
			if (_gammaSetting != null)
			{
				_gammaSetting.changedEvent -= HandleGammaChangedEvent;
			}

			if (_postProcessEffect != null)
			{
				Destroy(_postProcessEffect);
			}
		}
		
		void SetGamma()
		{
			float gamma = _gammaSetting.CurrentValue;
			_postProcessEffect.Gamma = gamma;
		}

		void HandleGammaChangedEvent(object sender, System.EventArgs e)
		{
			SetGamma();
		}
	}
}
