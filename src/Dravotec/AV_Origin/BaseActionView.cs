/*
 * Base for presentation components that react when actions produced by a CharacterActionBehaviour
 * on the same GameObject start and end. It listens for each newly created action, subscribes to
 * that action's start and end events, and forwards them to the abstract OnActionStarted and
 * OnActionEnded. OnDestroy removes all of these subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(CharacterActionBehaviour))]
    public abstract class BaseActionView : MonoBehaviour
    {
        #region MonoBehaviour Methods

        /// <summary>
        /// Subclasses that override Awake must call this base, or no created actions will be
        /// tracked.
        /// </summary>
        protected virtual void Awake()
        {
            _actionBehaviour = GetComponent<CharacterActionBehaviour>();
            _actionBehaviour.OnCharacterActionCreatedEvent += HandleCharacterActionCreatedEvent;
        }

        protected virtual void OnDestroy()
        {
            // The behaviour may already have been destroyed along with this object.
            if (_actionBehaviour != null)
            {
                _actionBehaviour.OnCharacterActionCreatedEvent -= HandleCharacterActionCreatedEvent;
            }

            for (var i = 0; i < _actions.Count; ++i)
            {
                _actions[i].OnActionStarted -= HandleActionStartedEvent;
                _actions[i].OnActionEnded -= HandleActionEndedEvent;
            }

            _actions.Clear();
        }

        #endregion

        #region Private Methods
        
        private void HandleCharacterActionCreatedEvent(ICharacterAction action)
        {
            // Actions are kept until this view is destroyed so their handlers can be detached; the
            // list grows by one for each created action.
            _actions.Add(action);
            action.OnActionStarted += HandleActionStartedEvent;
            action.OnActionEnded += HandleActionEndedEvent;
        }

        private void HandleActionStartedEvent(ICharacterAction action)
        {
            OnActionStarted(action);
        }

        private void HandleActionEndedEvent(ICharacterAction action)
        {
            OnActionEnded(action);
        }

        #endregion

        #region Protected Methods

        protected abstract void OnActionStarted(ICharacterAction action);
        protected abstract void OnActionEnded(ICharacterAction action);
        
        #endregion

        #region Private Members

        private CharacterActionBehaviour _actionBehaviour;

        private List<ICharacterAction> _actions = new List<ICharacterAction>();

        #endregion
    }
}
