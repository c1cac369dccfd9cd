using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// This class listens to an animation event fired by an AIMount subclass and executes a list of commands when a specific event is received.
    /// </summary>
    public class AnimationEventMountView : MonoBehaviour
    {
        [SerializeField]
        AIMount _mount;

        [SerializeField]
        string _eventName;

        [SerializeField]
        List<CommandBehaviour> _commands;

        void Awake()
        {
            
        }

        void Start()
        {
            // Subscribing here and unsubscribing in OnDestroy keeps the mount from calling into a
            // destroyed view.
            _mount.OnAnimationEventEvent += HandleAnimationEvent;
        }

        void OnDestroy()
        {
            _mount.OnAnimationEventEvent -= HandleAnimationEvent;
        }

        void HandleAnimationEvent(object sender, AnimationEventArgs e)
        {
            // Only an event whose parameter equals _eventName exactly (case-sensitive) runs the
            // commands, in list order.
            if (e.Parameter == _eventName)
            {
                for (int i = 0; i < _commands.Count; i++)
                {
                    _commands[i].Execute();
                }
            }
        }
    }
}
