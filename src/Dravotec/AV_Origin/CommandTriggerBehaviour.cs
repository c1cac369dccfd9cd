/*
 * Turns a command execution into a trigger pulse: when the command runs and every serialized
 * condition passes, listeners get an enter event immediately followed by an exit event.
 */
using System;
using UnityEngine;


namespace Dravotec.AV_Origin
{
    /// <summary>
    ///  A command behaviour that can be used as a trigger (see ITrigger)
    /// </summary>
    public class CommandTriggerBehaviour : CommandBehaviour, ITrigger
    {
        [SerializeField]
        private Condition[] _conditions;

        public event EventHandler<EventArgs> OnTriggerEnterEvent;
        public event EventHandler<EventArgs> OnTriggerExitEvent;

        /// <summary>
        /// True when all conditions pass, checked in order and stopping at the first failure; an
        /// empty array yields true.
        /// </summary>
        public bool ConditionsPasses
        {
            get
            {
                for (int i = 0; i < _conditions.Length; i++)
                {
                    if (!_conditions[i].Passes)
                        return false;
                }

                return true;
            }
        }

        protected override void DoExecute()
        {
            if (ConditionsPasses)
            {
                EventHelper.RaiseEvent(this, OnTriggerEnterEvent, EventArgs.Empty);
                EventHelper.RaiseEvent(this, OnTriggerExitEvent, EventArgs.Empty);
            }
        }
    }

}
