/*
 * Spawns AI characters at random intervals onto randomly chosen paths, where each path is a spawn
 * transform plus an ordered list of action behaviours. Update counts down a timer between
 * _minSpawnTime and _maxSpawnTime. Spawn checks the population cap and the chosen path, then
 * builds the character, model and actions and records the character in _spawnedCharacters. With
 * _destroyAtEnd, the controller's no-more-actions event removes and destroys the character,
 * freeing a slot. OnDrawGizmos can draw every path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dravotec.AV_Origin;

/// <summary>
/// This class take a set of paths (set of actions) and instantiates a character randomly of them.
/// The characters is removed after it has traversed the path.
/// </summary>
/// 

namespace Dravotec.AV_Origin {
    /// <summary>
    /// Serializable so each path can be edited in the inspector as an entry of _characterPaths.
    /// </summary>
    [Serializable]
    public class CharacterAIPath {
        [SerializeField]
        private Transform _characterSpawnLocation;
        [SerializeField]
        private CharacterActionBehaviour[] _characterActions;

        public Transform CharacterSpawnLocation
        {
            get { return _characterSpawnLocation; }
        }

        public CharacterActionBehaviour[] CharacterActions
        {
            get { return _characterActions; }
        }
    }

    public class CharacterPathsSpawner : MonoBehaviour {
        [SerializeField]
        [Header("Debug")]
        private bool _visualizePath = false;

        [SerializeField]
        [Header("Path Settings")]
        private CharacterAIPath[] _characterPaths;

        [SerializeField]
        [Header("Characters")]
        private GameObject[] _characterModels;
        [SerializeField]
        private AICharacter _aiPrefab;

        /// <summary>
        /// Seconds left until the next spawn attempt.
        /// </summary>
        private float _timeToNextSpawn;
        [SerializeField]
        private Color _gizmosColor = Color.red;

        [SerializeField]
        [Header("Settings")]
        private float _minSpawnTime = 5.0f;
        [SerializeField]
        private float _maxSpawnTime = 15.0f;
        [SerializeField]
        private bool _destroyAtEnd = true;

        [SerializeField]
        private int _maxSpawnedCharacters = 5;
        /// <summary>
        /// Entries are removed only in Despawn. With _destroyAtEnd off, the list stops growing once
        /// it holds _maxSpawnedCharacters entries.
        /// </summary>
        private List<AICharacter> _spawnedCharacters = new List<AICharacter>();

        private void Awake()
        {
            ResetSpawnTimer();
        }

        private void Update()
        {
            _timeToNextSpawn -= Time.deltaTime;
            if (_timeToNextSpawn <= 0.0f)
            {
                Spawn();
                // The timer resets even when Spawn returns early, so a skipped spawn waits a full
                // new interval.
                ResetSpawnTimer();
            }
        }

        private void Spawn()
        {
            if (_spawnedCharacters.Count >= _maxSpawnedCharacters)
            {
                return;
            }

            int modelIndex = UnityEngine.Random.Range(0, _characterModels.Length);
            GameObject model = _characterModels[modelIndex];
            // Each failed check below skips only this attempt; a new model and path are picked at
            // the next timer expiry.
            if (model == null)
            {
                return;
            }

            int pathIndex = UnityEngine.Random.Range(0, _characterPaths.Length);
            CharacterAIPath path = _characterPaths[pathIndex];
            if (path == null)
            {
                return;
            }
            // Requires at least one non-null action; null entries are dropped when the list is
            // built below.
            if (path.CharacterActions == null || path.CharacterActions.Length == 0 || !Array.Exists(path.CharacterActions, a => a != null))
            {
                return;
            }
            if (path.CharacterSpawnLocation == null)
            {
                return;
            }

            // Character
            AICharacter character = Instantiate<AICharacter>(_aiPrefab);
            // Characters are parented to the spawner, while their starting pose comes from the
            // path's spawn location.
            character.transform.SetParent(transform);

            GameObject characterModel = Instantiate<GameObject>(model);
            characterModel.transform.SetParent(character.transform);
            characterModel.transform.localPosition = Vector3.zero;
            characterModel.transform.localRotation = Quaternion.identity;

            List<ICharacterAction> actions = new List<ICharacterAction>(path.CharacterActions.Length);
            for (int i = 0; i < path.CharacterActions.Length; ++i)
            {
                if (path.CharacterActions[i] != null)
                {
                    actions.Add(path.CharacterActions[i].GetCharacterAction(character));
                }
            }

            character.Initialize(path.CharacterSpawnLocation.position, path.CharacterSpawnLocation.rotation, actions.ToArray());
            _spawnedCharacters.Add(character);

            if (_destroyAtEnd)
            {
                // Subscribes only when destroying at the end; otherwise the character stays after
                // its path ends.
                character.Controller.OnNoMoreActionEvent += HandleNoMoreActionDestroyEvent;
            }
        }

        private void Despawn(AICharacter character)
        {
            _spawnedCharacters.Remove(character);
            Destroy(character.gameObject);
        }

        private void ResetSpawnTimer()
        {
            // The float overload of Random.Range can return either bound.
            _timeToNextSpawn = UnityEngine.Random.Range(_minSpawnTime, _maxSpawnTime);
        }

        private void HandleNoMoreActionDestroyEvent(CharacterAIController controller)
        {
            // Unsubscribes first because the controller can raise this event again, so Despawn
            // runs once per character.
            controller.OnNoMoreActionEvent -= HandleNoMoreActionDestroyEvent;

            // Only AICharacter instances can be removed from the list and destroyed.
            if (controller.Character is AICharacter)
            {
                Despawn((AICharacter)controller.Character);
            }
        }

        private void OnDrawGizmos()
        {
            if (!_visualizePath)
            {
                return;
            }

            if (_characterPaths == null)
            {
                return;
            }
            
            Gizmos.color = _gizmosColor;

            for (int i = 0; i < _characterPaths.Length; ++i)
            {
                // Position all spawn locations
                if (_characterPaths[i].CharacterSpawnLocation != null)
                {
                    // Draws a cube at the spawn point and a sphere at each action, then lines in
                    // path order. Null entries are skipped, so the line jumps straight to the next
                    // non-null action.
                    Vector3 prevPosition = _characterPaths[i].CharacterSpawnLocation.position;
                    Gizmos.DrawCube(prevPosition, Vector3.one * 0.2f);

                    // Position all positions in all paths
                    if (_characterPaths[i].CharacterActions != null)
                    {
                        for (int j = 0; j < _characterPaths[i].CharacterActions.Length; ++j)
                        {
                            if (_characterPaths[i].CharacterActions[j] != null)
                            {
                                Vector3 position = _characterPaths[i].CharacterActions[j].transform.position;

                                Gizmos.DrawSphere(position, 0.2f);
                                Gizmos.DrawLine(prevPosition, position);

                                prevPosition = position;
                            }
                        }
                    }
                }
            }
        }
    }
}
