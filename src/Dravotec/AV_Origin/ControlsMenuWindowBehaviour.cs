/*
 * Shows the controls screen with the button layout for the current platform or input device, and
 * adds a localized back button that returns to the system menu. The layout is chosen on Open and
 * again on every OnUpdate, so switching between mouse-keyboard and gamepad swaps the visible
 * layout while the window is open. The banner is shown on Open and hidden on Close.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
	public class ControlsMenuWindowBehaviour : BaseMenuWindowBehaviour
	{

		[SerializeField] private GameObject controlsPS4Base;
		[SerializeField] private GameObject controlsXboxBase;
		[SerializeField] private GameObject controlsPCBase;

		[SerializeField] private Transform bannerControlsParent;

		[SerializeField] private Button _backButtonPrefab;
		[SerializeField] private Transform _backButtonParent;

		protected override int SelfMenuStateID { get { return (int)EStateList.CONTROLS; } }
		protected override int BackMenuStateID { get { return (int)EStateList.SYSTEM; } }
		/// <summary>
		/// Null, so the base class leaves nothing selected when the window opens.
		/// </summary>
		protected override GameObject DefaultSelectedGameObject { get { return null; } }
	
		private enum InputType
		{
			KeyboardMouse = 0,
			Xbox = 1,
			PS4 = 2
		}

		protected override void Awake()
		{
			base.Awake();
		}

		private void Start()
		{
			InstantiateBackButton();
		}

		public override void Open()
		{
			base.Open();
			UpdateInputType();
			bannerControlsParent.gameObject.SetActive(true);
		}

		private InputType GetInputType()
		{
			// Console platforms decide first; otherwise a mouse-keyboard input state gives the PC
			// layout, and any other state falls back to the Xbox layout.
			if (Application.platform == RuntimePlatform.PS4 || Application.platform == RuntimePlatform.PS3)
			{
				return InputType.PS4;
			}

			if (Application.platform == RuntimePlatform.XboxOne || Application.platform == RuntimePlatform.XBOX360)
			{
				return InputType.Xbox;
			}

			if (InputController.CurrentInputState == InputController.EInputState.MouseKeyboard)
			{
				return InputType.KeyboardMouse;
			}

			return InputType.Xbox;
		}

		private void UpdateInputType()
		{
			InputType inputType = GetInputType();
			// Exactly one of the three layout roots is active for any input type.
			controlsPS4Base.SetActive(inputType == InputType.PS4);
			controlsXboxBase.SetActive(inputType == InputType.Xbox);
			controlsPCBase.SetActive(inputType == InputType.KeyboardMouse);
		}

		public override void Close()
		{
			base.Close();
			bannerControlsParent.gameObject.SetActive(false);
		}

		public override int OnUpdate()
		{
			UpdateInputType();

			return base.OnUpdate();
		}

		private void InstantiateBackButton()
		{
			// Runs once from Start, so one button exists for the life of the window rather than
			// one per Open.
			Button createClassButton = Instantiate(_backButtonPrefab);
			createClassButton.gameObject.name = "BACK";

			Transform createClassTransform = createClassButton.transform;
			// Passing false parents the button without keeping its world pose; the local position,
			// rotation and scale are then reset so it sits at the parent's origin.
			createClassTransform.SetParent(_backButtonParent, false);
			createClassTransform.localPosition = Vector3.zero;
			createClassTransform.localRotation = Quaternion.identity;
			createClassTransform.localScale = Vector3.one;

			LocalizedText localizedText = createClassButton.GetComponentInChildren<LocalizedText>(true);
			localizedText.SetLocalization("BACK");

			// A click follows the same GoBack path as the back input and requests the SYSTEM
			// state.
			createClassButton.onClick.AddListener(GoBack);
		}
	}
}
