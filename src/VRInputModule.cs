/*
 * Event-system input module that points with a ray from the input scheme and clicks when the
 * Interact button is released. Update raycasts each frame, sends pointer exit and enter events as
 * the hit object changes, and records whether the button was released. Process then sends a submit
 * event to the current target on that frame and plays a button sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VRInputModule : BaseInputModule
{
	private const string INPUTKEY = "Interact";
	
	public InputSchemeBehaviour inputSchemeBehaviour;
	public LayerMask collisionLayerMask;

	private GameObject target;
	private VRInputModule instance;
	private bool buttonPressed;
	private bool buttonUpThisFrame;

	protected override void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		Ray inputRay = inputSchemeBehaviour.CollisionTargetSelector.GetSelectorRay();
		RaycastHit hit;
		if (Physics.Raycast(inputRay, out hit, float.PositiveInfinity, collisionLayerMask.value))
		{
			SetTargetObject(hit.transform.gameObject);
		}
		else
		{
			SetTargetObject(null);
		}

		// Read before buttonPressed is overwritten: held last frame and up now, as in true then
		// false, gives true for exactly one frame.
		buttonUpThisFrame = InputCacher.GetButton(INPUTKEY, false) == false && buttonPressed;
		buttonPressed = InputCacher.GetButton(INPUTKEY, false);
	}

	public override void Process()
	{
		if (target == null)
			return;

		if (buttonUpThisFrame)
		{
			BaseEventData baseEventData = GetBaseEventData();
			baseEventData.selectedObject = target;
			ExecuteEvents.Execute(target, baseEventData, ExecuteEvents.submitHandler);
			HUDAudioPlayer.PlayButtonPress();
		}
	}

	public override bool IsPointerOverGameObject(int pointerId)
	{
		return target != null;
	}

	private void SetTargetObject(GameObject newTarget)
	{
		PointerEventData pointerEvent = new PointerEventData(instance.eventSystem);
		if (target != null && target != newTarget)
		{
			ExecuteEvents.Execute(target, pointerEvent, ExecuteEvents.pointerExitHandler);
		}
		if (newTarget != null)
		{
			pointerEvent.pointerEnter = newTarget;
			ExecuteEvents.Execute(newTarget, pointerEvent, ExecuteEvents.pointerEnterHandler);
		}
		target = newTarget;
	}
}
