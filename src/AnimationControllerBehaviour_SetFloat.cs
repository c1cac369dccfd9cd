/*
 * On entering any listed state, writes that entry's fixed value to its float parameter. OnEnable
 * hashes each state name once into a short name hash that OnStateEnter compares against. Several
 * entries can match one state, and each writes its own parameter in array order.
 */
using UnityEngine;
using System;

public class AnimationControllerBehaviour_SetFloat : StateMachineBehaviour
{
    [SerializeField]
    public _setClass[] _Settings;

    void OnEnable()
    {
        if (_Settings == null)
            return;

        for (int i = 0; i < _Settings.Length; i++)
        {
            _Settings[i]._stateHash = Animator.StringToHash(_Settings[i]._state);
        }
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        for (int i = 0; i < _Settings.Length; i++)
        {
            if (_Settings[i]._stateHash == stateInfo.shortNameHash)
            {
                animator.SetFloat(_Settings[i]._paramToSet, _Settings[i]._Value);
            }
        }
    }

    [System.Serializable]
    public class _setClass
    {
        [NonSerialized]
        public int _stateHash = 0;
        public string _state = "listenToState";
        public string _paramToSet = "ParamToSet";
        /// <summary>
        /// The value is written once on enter and is not restored when the state exits.
        /// </summary>
        public float _Value = 10;
    }
}
