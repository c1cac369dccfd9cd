/*
 * Makes one float parameter follow another smoothly while the animator is in a listed state. Each
 * matching update lerps a buffer toward the source's current value at the entry's rate and writes
 * the buffer to the target parameter, so the target lags behind the source and eases toward it.
 */
using UnityEngine;
using System;

public class AnimationControllerBehaviour_SmoothBlend : StateMachineBehaviour
{
    [SerializeField]
    public _smoothClass[] _smoothSettings;
    /// <summary>
    /// The buffer starts at 0, is shared by all entries and keeps its value between state visits.
    /// </summary>
    private float _paramBuffer;
    public string _paramToSmoothSource = "ParamToFollow";
    public string _paramToSmoothTarget = "ParamToSmooth";

    private void OnEnable()
    {
        if (_smoothSettings == null)
            return;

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

                // Example: with buffer 0, source 1, deltaTime 0.016 and rate 10, t is 0.16, so the
                // target becomes 0.16.
                _paramBuffer = Mathf.Lerp(_paramBuffer, animator.GetFloat(_paramToSmoothSource), Time.deltaTime * _smoothSettings[i]._lerpValue);
                animator.SetFloat(_paramToSmoothTarget, _paramBuffer);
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
