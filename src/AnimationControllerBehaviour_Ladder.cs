/*
 * Counts the rung the character is on by reacting to step-up, step-down and slide states as they
 * are entered. It sets reached-top and reached-bottom bool parameters so the controller can branch
 * into dismounts. MountLadder must supply the rung count and direction before a mount state is
 * entered, because initLadder sets the starting rung from those values. Every update also writes
 * input power plus a source speed multiplier, clamped to the ladder speed range, into a target
 * speed parameter.
 */
using UnityEngine;

public class AnimationControllerBehaviour_Ladder : StateMachineBehaviour
{
    [Header("Settings")]
    [SerializeField]
    string[] _StepUpStateNames = new string[] { "StepUpStateName" };
    [SerializeField]
    string[] _StepDnStateNames = new string[] { "StepDnStateName" };
    [SerializeField]
    string[] _SlideDnStateNames = new string[] { "SlideDnStateName" };

    //----------
    // Validation
    [SerializeField]
    int _stepCountOffsetFromTopMount = 0;
    [SerializeField]
    int _stepCountOffsetFromFloorMount = 0;
    [SerializeField]
    int _stepCountOffsetForTopDismount = 0;
    [SerializeField]
    int _stepCountOffsetForFloorDismount = 0;
    [SerializeField]
    int _stepCountOffsetForSlideLand = 0;
    int _stepCount = 0;

    [SerializeField]
    string _MountStateNameTop = "MountStateName";

    [SerializeField]
    string _MountStateNameBottom = "MountStateName";

    bool _mountFromTop;

    [SerializeField]
    string _ParamNameReachedTop = "ReachedTopParam";

    [SerializeField]
    string _ParamNameReachedBottom = "ReachedBottomParam";

    [SerializeField]
    string _ParamInputPower = "InputPowerParam";

    [SerializeField]
    string _ParamSourceSpeedMultiplier = "SourceSpeedMultiplierParam";

    [SerializeField]
    string _ParamTargetSpeedMultiplier = "TargetSpeedMultiplierParam";

    [SerializeField]
    float _ladderMinSpeed = 0.8f;

    [SerializeField]
    float _ladderMaxSpeed = 1.4f;

    int _currentStep = 0;

    public void MountLadder(int stepCount, bool mountFromTop)
    {
        // The last rung index is stored, so a 10-rung ladder gives 9.
        _stepCount = stepCount - 1;
        _mountFromTop = mountFromTop;
    }

    void initLadder()
    {
        if (_mountFromTop)
        {
            // Example: with 10 rungs and a top mount offset of 2, climbing starts at step 7; a
            // floor mount starts at the floor offset.
            _currentStep = _stepCount - _stepCountOffsetFromTopMount;
        }
        else
        {
            _currentStep = _stepCountOffsetFromFloorMount;
        }
    }

    /// <summary>
    /// Returns true if the state matches any listed name; a null or empty array gives false.
    /// </summary>
    bool checkStateName(AnimatorStateInfo stateInfo, string[] CompareArray)
    {
        if (CompareArray == null)
            return false;

        for (int i = 0; i < CompareArray.Length; i++)
        {
            if (stateInfo.IsName(CompareArray[i]))
            {
                return true;
            }
        }

        return false;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (checkStateName(stateInfo, _StepUpStateNames))
        {
            _currentStep++;
            // Example: with _stepCount 9 and a top dismount offset of 1, reached-top is set once
            // the step reaches 8.
            if (_currentStep >= (_stepCount - _stepCountOffsetForTopDismount))
            {
                animator.SetBool(_ParamNameReachedTop, true);
            }

            // Any step up clears reached-bottom, so a floor dismount is not offered after climbing
            // away from it.
            animator.SetBool(_ParamNameReachedBottom, false);

            return;
        }

        if (checkStateName(stateInfo, _StepDnStateNames))
        {
            _currentStep--;
            if (_currentStep <= _stepCountOffsetForFloorDismount)
            {
                animator.SetBool(_ParamNameReachedBottom, true);
            }

            animator.SetBool(_ParamNameReachedTop, false);

            return;
        }

        if (checkStateName(stateInfo, _SlideDnStateNames))
        {
            // Each slide state entered counts as one rung down, judged against the slide landing
            // offset instead of the floor dismount offset.
            _currentStep--;
            if (_currentStep <= _stepCountOffsetForSlideLand)
            {
                animator.SetBool(_ParamNameReachedBottom, true);
            }

            return;
        }

        // The top mount clears both flags, while the bottom mount sets reached-bottom at once. If
        // both mount names are equal, as the defaults are, this branch always wins and the bottom
        // branch is never reached.
        if (stateInfo.IsName(_MountStateNameTop))
        {
            animator.SetBool(_ParamNameReachedTop, false);
            animator.SetBool(_ParamNameReachedBottom, false);
            initLadder();
            return;
        }

        if (stateInfo.IsName(_MountStateNameBottom))
        {
            animator.SetBool(_ParamNameReachedTop, false);
            animator.SetBool(_ParamNameReachedBottom, true);
            initLadder();
            return;
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Example: input 0.5 plus source 1.0 gives 1.5, which is clamped to 1.4 with the default
        // range.
        animator.SetFloat(_ParamTargetSpeedMultiplier, Mathf.Clamp(animator.GetFloat(_ParamInputPower) + animator.GetFloat(_ParamSourceSpeedMultiplier), _ladderMinSpeed, _ladderMaxSpeed));
    }
}
