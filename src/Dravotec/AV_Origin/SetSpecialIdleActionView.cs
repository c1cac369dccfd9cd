/*
 * Action view that puts the acting character into the configured special idle when an action
 * starts and takes it out again when the action ends.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{    
    public class SetSpecialIdleActionView : BaseActionView
    {
        [SerializeField]
        private int _specialIdleType;

        #region Protected Methods

        protected override void OnActionStarted(ICharacterAction action)
        {
            action.Character.SetSpecialIdle(true, _specialIdleType);
        }

        protected override void OnActionEnded(ICharacterAction action)
        {
            action.Character.SetSpecialIdle(false, _specialIdleType);
        }

        #endregion
    }
}
