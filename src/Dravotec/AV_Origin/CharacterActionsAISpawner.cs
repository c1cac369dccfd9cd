/*
 * At Awake, creates AI characters spread over the action behaviours under _actionsRoot or this
 * object, capped at _maxCharacters. Each character starts at an evenly spaced action, faces the
 * next action, and gets a random model. Each also receives its own full action list, starting at
 * its spawn index.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin {
    /// <summary>
    /// This class take a set of actions and instantiates a character for each action that is then traversing them.
    /// </summary>

    public class CharacterActionsAISpawner : MonoBehaviour {
        [SerializeField]
        [Header("Characters")]
        private GameObject[] _characterModels;
        [SerializeField]
        private AICharacter _aiPrefab;

        [SerializeField]
        [Header("Actions")]
        private GameObject _actionsRoot;

        [SerializeField]
        private int _maxCharacters = Int32.MaxValue;

        private CharacterActionBehaviour[] _actions;

        private void Awake()
        {
            _actions = GetActions();

            InstantiateAI();
        }

        private CharacterActionBehaviour[] GetActions()
        {
            GameObject parent = _actionsRoot == null ? gameObject : _actionsRoot;
            return parent.GetComponentsInChildren<CharacterActionBehaviour>();
        }

        private void InstantiateAI()
        {
            int characterAmount = Math.Min(_actions.Length, _maxCharacters);
            for (int i = 0; i < characterAmount; ++i)
            {
                // Fake distribution of actions
                int actionIndex = (int)(_actions.Length / (float)characterAmount * i);

                CharacterActionBehaviour behaviour = _actions[actionIndex];
                // After the last action, the character faces the first one.
                CharacterActionBehaviour behaviourNext = _actions[actionIndex >= _actions.Length - 1 ? 0 : actionIndex + 1];

                // Only move-to actions get a character, so fewer than characterAmount characters
                // can appear.
                if (!(behaviour is MoveToCharacterActionBehaviour))
                {
                    continue;
                }

                int modelIndex = UnityEngine.Random.Range(0, _characterModels.Length);
                GameObject model = _characterModels[modelIndex];
                if (model == null)
                {
                    // Uses return, not continue, so a null model entry stops all remaining spawns.
                    return;
                }

                Quaternion lookRotation = Quaternion.LookRotation(behaviourNext.transform.position - behaviour.transform.position, Vector3.up);

                AICharacter character = Instantiate(_aiPrefab, behaviour.transform.position, lookRotation);
                // The character is parented under the action's transform it starts at.
                character.transform.SetParent(behaviour.transform);

                GameObject characterModel = Instantiate(model);
                characterModel.transform.SetParent(character.transform);
                // Sets the model 0.1 units below the character root, with no extra rotation.
                characterModel.transform.localPosition = new Vector3(0.0f, -0.1f, 0.0f);
                characterModel.transform.localRotation = Quaternion.identity;

                // Builds action instances for this character only, then starts it at actionIndex.
                ICharacterAction[] actions = new ICharacterAction[_actions.Length];
                for (int j = 0; j < actions.Length; ++j)
                {
                    actions[j] = _actions[j].GetCharacterAction(character);
                }

                character.Initialize(behaviour.transform.position, lookRotation, actions, actionIndex);
            }
        }
    }
}
