using UnityEngine;

public class AnimationControllerBehaviour_MatchTargetRotation : StateMachineBehaviour
{
    // ***
    // * SETTINGS

    // example parameter name used for the y rotation value: FloatParamName
    [SerializeField]
    private string _paramRotationName = "FloatParamName";
    [SerializeField]
    private AvatarTarget _avatarTarget = AvatarTarget.RightFoot;

    // fixed time = false:  normalized start and end times will be read from the start and end animator parameters
    // we have a fixed time then we can hard set them here
    [SerializeField]
    private bool _fixedStartEndTargetTimes = false;
    [SerializeField]
    private float _startTargetNormalizedTime = 0f;
    [SerializeField]
    private float _endTargetNormalizedTime = 1;

    // flat y rotation:  when rotation is converted into an quaternion the targetRotation will be a flat y rotation
    [SerializeField]
    private bool flatYRotation = false;


    // ***
    // * LOCAL DATA

    // internals
    private bool _matchTargetCalled = false;
    private Quaternion _targetRotation = Quaternion.identity;

    // ***
    // * OVERRIDES
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _matchTargetCalled = false;

        if (flatYRotation)
        {
            // Sets a world yaw from the parameter and ignores which way the character is facing
            // now.
            _targetRotation = Quaternion.Euler(new Vector3(0, animator.GetFloat(_paramRotationName), 0));
        }
        else
        {
            // Sets a relative turn, with the parameter's angle applied on top of the current
            // rotation.
            _targetRotation = animator.transform.rotation * Quaternion.AngleAxis(animator.GetFloat(_paramRotationName), Vector3.up);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Issued once per state visit and held back until the entering transition ends.
        if (!_matchTargetCalled && !animator.IsInTransition(layerIndex))
        {
            if (_fixedStartEndTargetTimes)
            {
                // Position weight is zero and rotation weight is one, so only orientation is
                // matched and the zero position has no effect.
                animator.MatchTarget(Vector3.zero, _targetRotation, _avatarTarget, new MatchTargetWeightMask(Vector3.zero, 1), _startTargetNormalizedTime, _endTargetNormalizedTime);
            }
            else
            {
                // Reads the match window as normalized state times from MatchTarget_Start and
                // MatchTarget_End, which the controller must define.
                animator.MatchTarget(Vector3.zero, _targetRotation, _avatarTarget, new MatchTargetWeightMask(Vector3.zero, 1), animator.GetFloat("MatchTarget_Start"), animator.GetFloat("MatchTarget_End"));
            }

            _matchTargetCalled = true;
        }

    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Reset so a re-entered state matches again.
        _matchTargetCalled = false;
    }

}
