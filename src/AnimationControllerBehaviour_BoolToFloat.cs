/*
 * Drives a float animator parameter toward 1 while a bool parameter is true and toward 0 while it
 * is false, easing it instead of snapping. OnEnable hashes each entry's state name once.
 * OnStateUpdate compares those hashes with the running state's short name hash and, for each
 * match, lerps one buffer toward the target before writing it to the float parameter.
 */
using UnityEngine;
using System;

public class AnimationControllerBehaviour_BoolToFloat : StateMachineBehaviour
{

    [SerializeField]
    public _smoothClass[] _smoothSettings;
    /// <summary>
    /// One buffer serves every entry and keeps its value between state visits, so the float resumes
    /// from where it last was.
    /// </summary>
    private float _paramBuffer;
    public string _boolParam = "sourceBoolParam";
    public string _floatParam = "targetFloatParam";

    private void OnEnable()
    {
        for (int i = 0; i < _smoothSettings.Length; i++)
        {
            _smoothSettings[i]._stateHash = Animator.StringToHash(_smoothSettings[i]._state);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        for (int i = 0; i < _smoothSettings.Length; i++)
        {
            if (_smoothSettings[i]._stateHash == stateInfo.shortNameHash)
            {
                if(animator.GetBool(_boolParam))
                {
                    // Example: with buffer 0, deltaTime 0.02 and lerp 10, t is 0.2 and the buffer
                    // becomes 0.2, then 0.36 on the next frame; Mathf.Lerp clamps t at 1, so large
                    // rates jump straight to the target.
                    _paramBuffer = Mathf.Lerp(_paramBuffer, 1, Time.deltaTime * _smoothSettings[i]._lerpValue);
                }
                else
                {
                    _paramBuffer = Mathf.Lerp(_paramBuffer, 0, Time.deltaTime * _smoothSettings[i]._lerpValue);
                }

                animator.SetFloat(_floatParam, _paramBuffer);
            }
        }
    }

    [System.Serializable]
    public class _smoothClass
    {
        [NonSerialized]
        public int _stateHash;
        public string _state = "listenToState";
        public float _lerpValue = 10;
    }
}
