/*
 * Lets the player adjust gamma with a slider that writes directly into the user settings. Open
 * copies the stored value into the slider and subscribes to its changes, and Close unsubscribes.
 * OnUpdate nudges the slider with left and right input and requests the press-start screen on
 * select.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
	public class GammaAdjustMenuWindowBehaviour : BaseMenuWindowBehaviour
	{
		[SerializeField] private Slider _gammaSlider;

		private UserSettings _userSettings;

		protected override int SelfMenuStateID { get { return 3; } }
		protected override int BackMenuStateID { get { return SelfMenuStateID; } }
		protected override GameObject DefaultSelectedGameObject { get { return null; } }

		protected override void Awake()
		{
			base.Awake();
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameBehaviourInitializedEvent((gameState) =>
			{
				_userSettings = gameState.UserSettings;	
			});
		}

		public override void Open()
		{
			base.Open();

			if (_userSettings != null)
			{
				_gammaSlider.value = _userSettings.Gamma.CurrentValue;			
			}

			// The listener is added after the stored value is copied in, so that copy does not
			// write back; Close removes it, so each Open leaves one listener.
			_gammaSlider.onValueChanged.AddListener(OnGammaSliderValueChanged);
		}

		public override void Close()
		{
			base.Close();

			_gammaSlider.onValueChanged.RemoveListener(OnGammaSliderValueChanged);
		}

		public override int OnUpdate()
		{
			if (InputCacher.GetButtonDown("NavigationSelect", false))
			{
				SetNextMenuState((int)EStateList.INTRO_PRESS_START);
			}
			if (LimitedInput.GetButton("NavigationLeft"))
			{
				// The slider moves 0.05 on each update where the button reports pressed, and the
				// slider clamps the value to its own range.
				_gammaSlider.value -= 0.05f;
			}
			if (LimitedInput.GetButton("NavigationRight"))
			{
				_gammaSlider.value += 0.05f;
			}

			return base.OnUpdate();
		}

		private void OnGammaSliderValueChanged(float value)
		{
			if (_userSettings != null)
			{
				_userSettings.Gamma.CurrentValue = value;
			}
		}
	}
}
