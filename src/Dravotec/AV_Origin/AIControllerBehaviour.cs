/*
 * Builds an AI character's action list from CharacterActionBehaviour components and starts the
 * character at the first action's pose. Awake finds the AICharacter among this object's children
 * and collects action behaviours under _actionsParentOverride or this object. Start then turns
 * each behaviour into an ICharacterAction bound to that character and calls Initialize. When the
 * object is selected in the editor, the action chain is drawn as red lines.
 */
using UnityEngine;
using Dravotec.AV_Origin;

namespace Dravotec.AV_Origin {
    public class AIControllerBehaviour : MonoBehaviour {
        /// <summary>
        /// When assigned, actions are collected from this object's children instead of the
        /// component's own hierarchy.
        /// </summary>
        [SerializeField]
        private GameObject _actionsParentOverride;

        private AICharacter _aiCharacter;
        private CharacterActionBehaviour[] _aiActions;

        private void Awake()
        {
            _aiCharacter = GetAICharacter();
            _aiActions = GetActions();
        }

        private void Start()
        {
            // Makes one action per behaviour, in the hierarchy order GetComponentsInChildren
            // returns.
            ICharacterAction[] actions = new ICharacterAction[_aiActions.Length];
            for (int i = 0; i < actions.Length; ++i)
            {
                actions[i] = _aiActions[i].GetCharacterAction(_aiCharacter);
            }

            // With no action behaviours the character starts at this object's own position and
            // rotation.
            _aiCharacter.Initialize(
                _aiActions.Length == 0 ? transform.position : _aiActions[0].transform.position,
                _aiActions.Length == 0 ? transform.rotation : _aiActions[0].transform.rotation,
                actions);
        }

        private AICharacter GetAICharacter()
        {
            return GetComponentInChildren<AICharacter>();
        }

        private CharacterActionBehaviour[] GetActions()
        {
            GameObject parent = _actionsParentOverride == null ? gameObject : _actionsParentOverride;
            return parent.GetComponentsInChildren<CharacterActionBehaviour>();
        }

        private void OnDrawGizmosSelected()
        {
            CharacterActionBehaviour[] actions = GetActions();

            Gizmos.color = Color.red;
            for (int i = 1; i < actions.Length; ++i)
            {
                Gizmos.DrawLine(actions[i - 1].transform.position, actions[i].transform.position);
            }

            AICharacter character = GetAICharacter();
            // The closing segment is drawn only with three or more actions, since with two the
            // first segment already joins them.
            if (character != null && character.LoopActions && actions.Length > 2)
            {
                Gizmos.DrawLine(actions[0].transform.position, actions[actions.Length - 1].transform.position);
            }
        }
    }
}
