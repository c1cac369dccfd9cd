/*
 * Ignites the assigned ignitable through an IgniteIgnitableCommand built in Awake. It needs no
 * gameplay-started callback and is ready once the object is awake.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A command behaviour that ignites an ignitable.
    /// </summary>
    public class IgniteIgnitableCommandBehaviour : CommandBehaviour
    {

        [SerializeField] private IgnitableBehaviour _ignitable = null;

        private IgniteIgnitableCommand _command;

        private void Awake()
        {
            _command = new IgniteIgnitableCommand(_ignitable);
        }

        protected override void DoExecute()
        {
            _command.Execute();
        }
    }
}
