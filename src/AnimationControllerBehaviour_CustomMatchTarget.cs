/*
 * Turns the character around world up during a state to cover the part of a requested turn that
 * the clip itself does not rotate. On enter it reads the requested angle from a float parameter,
 * removes the rotation baked into the animation and keeps the remainder. After an optional delay,
 * each update rotates by a time-scaled slice of that remainder until the accumulated amount
 * reaches it.
 */
using UnityEngine;

public class AnimationControllerBehaviour_CustomMatchTarget : StateMachineBehaviour
{
    private float _targetRotation;
    // reference to the character controller
    private Transform _characterControllerTransform;

    private float _rotationLeft = 0;

    [SerializeField]
    private float _delay = 0;
    private float _timer = 0;

    // ***************
    // * SETTINGS
    [SerializeField]
    private string _paramRotationName = "FloatParamName";
    [SerializeField]
    private float _rotationTime = 0.33f;
    [SerializeField]
    private float _rotationInAnimation = 90;
    private float _rotationSpeed = 90;

    private void OnEnable()
    {
        // Stores 1/rotationTime, so the whole remainder is spread over about rotationTime seconds;
        // the clamp keeps the divisor above zero. Example: 0.33 gives about 3.03 per second.
        _rotationSpeed = 1 / Mathf.Clamp(_rotationTime, 0.001f, Mathf.Infinity);
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!_characterControllerTransform)
        {
            // The transform is looked up on the first entry only and belongs to the object
            // carrying the Animator.
            _characterControllerTransform = animator.GetComponent<Transform>();
        }

        _targetRotation = animator.GetFloat(_paramRotationName);

        if (_targetRotation < 0)
        {
            // Example: a request of -135 with 90 in the animation leaves -45. A request of -60
            // gives +30, which is clamped to 0, so no extra turn happens. A request of +135 leaves
            // +45.
            _targetRotation = Mathf.Clamp(_targetRotation + _rotationInAnimation, -180, 0);
        }
        else
        {
            _targetRotation = Mathf.Clamp(_targetRotation - _rotationInAnimation, 0, 180);
        }

        _rotationLeft = Mathf.Abs(_targetRotation);
        _timer = 0;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // safety first
        if (_rotationLeft <= 0)
            return;

        // The timer counts from state entry, and rotation starts only once it passes _delay.
        _timer += Time.deltaTime;

        if (_timer > _delay)
        {

            // Example: a remainder of 45 with rotationTime 0.33 and deltaTime 0.02 turns about 2.7
            // degrees this frame.
            float rotationChange = Time.deltaTime * _targetRotation * _rotationSpeed;
            _characterControllerTransform.Rotate(Vector3.up, rotationChange, Space.World);

            _rotationLeft -= Mathf.Abs(rotationChange);
        }
    }

}
