/*
 * Character action that plays a pickup animation at a given position and rotation and finishes
 * when the character reports the item as mounted, running a callback at that moment. It can be
 * limited to a single run: once begun, a once-only action can no longer execute, even if it was
 * interrupted.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class PickUpCharacterAction : BaseCharacterAction
    {
        #region Constructor

        public PickUpCharacterAction(ICharacter character, Vector3 position, Quaternion rotation, Action onPickupAction, InteractablePickupBehaviour.EPickupAnimationType pickupType, bool executeOnce)
            : base(character)
        {
            if (onPickupAction == null)
            {
                throw new ArgumentNullException("onPickupAction");
            }

            _onPickupAction = onPickupAction;
            _mountPosition = position;
            _mountRotation = rotation;
            _pickupType = pickupType;
            _executeOnce = executeOnce;
        }

        #endregion

        #region Pubic Properties

        public override int Priority
        {
            get { return 11; }
        }

        #endregion

        #region Public Members

        public override bool CanExecuteAction()
        {
            // With _executeOnce false, the action can always execute.
            return !_executeOnce || !_executed;
        }

        public override void BeginExecution()
        {
            _executed = true;
            _pickupTriggered = false;
            // The handler is attached before PickupItem, so a mount event raised during that call
            // is not missed.
            Character.OnPickupMountedEvent += OnPickup;
            Character.PickupItem(_mountPosition, _mountRotation, _pickupType);
            
            base.BeginExecution();
        }

        public override void ContinuousExecution()
        {
        }

        public override void FinishExecution()
        {
            base.FinishExecution();
        }

        public override bool HasFinishedExecution()
        {
            // Stays false until OnPickup runs. There is no timeout, so the action lasts until the
            // event arrives or something outside ends it.
            return _pickupTriggered;
        }

        #endregion

        #region Private Members

        private void OnPickup(ICharacter character)
        {
            // Detaching first means the callback and the flag run once per BeginExecution.
            character.OnPickupMountedEvent -= OnPickup;
            _onPickupAction();
            _pickupTriggered = true;
        }

        private readonly Action _onPickupAction;
        private readonly Vector3 _mountPosition;
        private readonly Quaternion _mountRotation;
        private readonly InteractablePickupBehaviour.EPickupAnimationType _pickupType;

        private bool _executeOnce;
        private bool _executed;
        private bool _pickupTriggered;
        #endregion
    }
}
