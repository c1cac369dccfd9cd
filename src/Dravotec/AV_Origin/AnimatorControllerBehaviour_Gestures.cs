using System;

namespace Dravotec.AV_Origin
{
    using UnityEngine;

    /// <summary>
    /// This behaviour controls when to play a gesture during the idle state.
    /// </summary>
    public class AnimatorControllerBehaviour_Gestures : StateMachineBehaviour
    {
        // ***
        // * SETTINGS  

        // these properties are serialized

        [SerializeField]
        int _gestureCount = 10;
        [SerializeField]
        float _minGestureTime = 2;      // minimum seconds to wait before triggering a gesture
        [SerializeField]
        float _maxGestureTime = 5;      // maximum seconds to wait before triggering a gesture

        // example float parameter name used for this controller:  GestureType
        [SerializeField]
        string _gestureTypeParamName = "GestureType";
        // example trigger parameter name used for this controller:  StartGesture
        [SerializeField]
        string _startGestureTriggerName = "StartGesture";

        // *************
        // * LOCAL DATA

        // NON serialized properties

        private float _gestureTimeRemaining = 0;      // Time remaining before triggering a gesture. Reset to a random value between min and max once gesture is played    


        // ***
        // * OVERRIDES
        // all our magic happens in the appropriate animation calls   
        // OnStateEnter	OnStateExit	OnStateIK	OnStateMove	OnStateUpdate
        // OnStateMachineEnter	OnStateMachineExit
        // official doc at http://docs.unity3d.com/ScriptReference/StateMachineBehaviour.html 


        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Each entry into the state waits a fresh random time, 2 to 5 seconds by default,
            // before the gesture.
            _gestureTimeRemaining = UnityEngine.Random.Range(_minGestureTime, _maxGestureTime);
        }

        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _gestureTimeRemaining -= Time.deltaTime;
            if (_gestureTimeRemaining <= 0)
            {
                // Parks the timer after firing, so there is one gesture per visit. The next one
                // needs the state to be entered again.
                _gestureTimeRemaining = float.MaxValue;
                // The integer Range leaves out the max, so with 10 the type is 0 to 9, stored as a
                // float.
                animator.SetFloat(_gestureTypeParamName, UnityEngine.Random.Range(0, _gestureCount));
                animator.SetTrigger(_startGestureTriggerName);
            }
        }




    }
}
