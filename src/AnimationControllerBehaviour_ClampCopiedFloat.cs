/*
 * Copies one float parameter into another while the animator is in a listed state, optionally
 * adding a third parameter and clamping the sum to each entry's range. OnEnable turns each entry's
 * state name into a short name hash, which OnStateUpdate and OnStateExit compare against the
 * running state. On exit, entries flagged resetOnExit put the target parameter back to 1.
 */
using UnityEngine;
using System;

public class AnimationControllerBehaviour_ClampCopiedFloat : StateMachineBehaviour
{
    [SerializeField]
    public _setClass[] _Settings;

	void OnEnable()
    {
        if (_Settings == null)
            return;

		for(int i = 0; i < _Settings.Length; i++)
        {
            _Settings[i]._stateHash = Animator.StringToHash(_Settings[i]._state);
        }
	}
	
	//**********************************
	// OnStateUpdate 
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		for(int i = 0; i < _Settings.Length; i++)
        {
            if (_Settings[i]._stateHash == stateInfo.shortNameHash)
            {
				// _addValue is per-entry scratch, and it is zeroed when adding is off so the sum
				// is the source alone.
				if(_Settings[i]._addParam)
				{
					_Settings[i]._addValue = animator.GetFloat(_Settings[i]._paramToAdd);
				}
				else
				{
					_Settings[i]._addValue = 0;
				}
				// Example: with source 0.7, added 0.5 and range 0 to 1, the sum 1.2 is written as
				// 1.
				animator.SetFloat(_Settings[i]._paramToSet, Mathf.Clamp(animator.GetFloat(_Settings[i]._paramSource) + _Settings[i]._addValue, _Settings[i]._ValueMin, _Settings[i]._ValueMax));
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        for (int i = 0; i < _Settings.Length; i++)
        {
            if (_Settings[i].resetOnExit && _Settings[i]._stateHash == stateInfo.shortNameHash)
            {
                // The reset value is fixed at 1 whatever the entry's min and max are.
                animator.SetFloat(_Settings[i]._paramToSet, 1f);
            }
        }
    }

	[System.Serializable]
	public class _setClass
	{
		public bool _addParam = false;
        [NonSerialized]
        public float _addValue = 0;
        public bool resetOnExit = false;
        /// <summary>
        /// The hash is not serialized, so it is rebuilt from _state in OnEnable rather than stored
        /// with the asset.
        /// </summary>
        [NonSerialized]
        public int _stateHash = 0;
		public float _ValueMin;
		public string _state = "listenToState";
		public string _paramSource = "ParamSource";
		public string _paramToSet = "ParamToSet";
		public string _paramToAdd = "ParamToAdd";
		public float _ValueMax = 1;
	}
}
