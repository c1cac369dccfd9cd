/*
 * Places screen-space prompts over the selected interactable, the selected whip target and the
 * current pull target. Initialize supplies the controllers; until then, and for any that are null,
 * the matching prompt is left untouched. Each late update shows a prompt only when there is a
 * selection and input isn't blocked. It then moves the prompt to the target's screen position,
 * clamped inside a padded border and converted into the parent rect with the canvas camera.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class InteractablesView : MonoBehaviour
	{
		[Header("Components")]
		[SerializeField]
		private RectTransform _interactableRoot;

		[SerializeField]
		private RectTransform _whipTargetRoot;

		[SerializeField]
		private RectTransform _pullableRoot;

		[SerializeField]
		private Canvas _interactableCanvas;

		private PlayerController _playerController;

		private InteractableController _interactableController;

		private InteractableController _whipTargetsInteractableController;

		private IPullableController _pullableController;

		private IWhipController _whipController;

		[SerializeField]
		[Header("Settings")]
		private float _paddingFromSceenBorder = 25f;

		private void Awake()
		{
			// The whip-target prompt starts hidden until an update finds a selection.
			_whipTargetRoot.gameObject.SetActive(value: false);
		}

		public void Initialize(PlayerController playerController, InteractableController whipTargetsInteractableController, InteractableController interactableController, IPullableController pullableController, IWhipController whipController)
		{
			_playerController = playerController;
			_whipTargetsInteractableController = whipTargetsInteractableController;
			_interactableController = interactableController;
			_pullableController = pullableController;
			_whipController = whipController;
		}

		private void LateUpdate()
		{
			// A missing player controller counts as blocked input, which hides the prompt.
			UpdateInteractableView(_interactableController, _interactableRoot, (!(_playerController == null)) ? _playerController.IsPlayerInputBlocked : true);
			UpdateInteractableView(_whipTargetsInteractableController, _whipTargetRoot, (!(_playerController == null)) ? _playerController.IsPlayerWhipInputBlocked : true);
			if (_pullableController != null)
			{
				// The whip model's current target supplies the position used for the pull prompt.
				bool showPullable = _pullableController.IsPulling && _whipController.Model.CurrentTarget != null && _pullableController.Pullable.CanPull;
				// The root is toggled only when showPullable differs from its current active state.
				if (showPullable != _pullableRoot.gameObject.activeSelf)
				{
					_pullableRoot.gameObject.SetActive(_pullableController.IsPulling && !_pullableController.IsPullInputBlocked);
				}
				// Positioned only while showPullable is true.
				if (showPullable)
				{
					PositionHudElement(_pullableRoot, _whipController.Model.CurrentTarget.Position);
				}
			}
		}

		private void UpdateInteractableView(InteractableController controller, RectTransform viewRoot, bool inputBlocked)
		{
			if (controller != null)
			{
				IInteractableView selectedView = controller.SelectedView;
				bool active = !inputBlocked && selectedView != null;
				// The active state is written only on change, avoiding a SetActive call every
				// frame.
				if (active != viewRoot.gameObject.activeSelf)
				{
					viewRoot.gameObject.SetActive(active);
				}
				// Position follows the selection even while the prompt is hidden, so it appears in
				// place when input unblocks.
				if (selectedView != null)
				{
					PositionHudElement(viewRoot, selectedView.Position);
				}
			}
		}

		private void PositionHudElement(RectTransform objectToMove, Vector3 worldPosition)
		{
			// With no main camera the element keeps its last position.
			if (!(Camera.main == null))
			{
				Vector3 screenPoint = Camera.main.WorldToScreenPoint(worldPosition);
				float minX = _paddingFromSceenBorder;
				float minY = _paddingFromSceenBorder;
				// Example: on a 1920x1080 screen with padding 25, points are clamped to x 25 to
				// 1895 and y 25 to 1055, so prompts for off-screen targets stick to the edge.
				float maxX = Screen.width - _paddingFromSceenBorder;
				float maxY = Screen.height - _paddingFromSceenBorder;
				Vector2 localPoint = Vector2.zero;
				RectTransformUtility.ScreenPointToLocalPointInRectangle(objectToMove.parent.transform as RectTransform, new Vector2(Mathf.Clamp(screenPoint.x, minX, maxX), Mathf.Clamp(screenPoint.y, minY, maxY)), _interactableCanvas.worldCamera, out localPoint);
				// Z is zeroed so the prompt stays on its parent's plane whatever depth the screen
				// point had.
				objectToMove.localPosition = new Vector3(localPoint.x, localPoint.y, 0f);
			}
		}
	}
}
