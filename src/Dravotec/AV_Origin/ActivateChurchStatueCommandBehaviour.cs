/*
 * Command that activates the assigned church statue on each execution, and does nothing when no
 * statue is assigned.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ActivateChurchStatueCommandBehaviour : CommandBehaviour
    {
        [SerializeField]
        private ChurchStatueBehaviour _statue;

        public ActivateChurchStatueCommandBehaviour()
        {
        }

        private void Awake()
        {
        }

        protected override void DoExecute()
        {
            if(_statue != null)
            {
                _statue.Activate();
            }
        }
    }
}
