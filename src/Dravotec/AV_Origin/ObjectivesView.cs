/*
 * Builds an on-screen list of objective entries. Once gameplay starts, it subscribes to the
 * objective system's added event. For each objective that is not yet completed, it instantiates an
 * entry prefab under the root object and binds it. It tracks live entries and drops each one when
 * that entry reports its own destruction.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public class ObjectivesView : MonoBehaviour
    {

        [Header("Components")]
        [SerializeField]
        private ObjectiveItemView _objectiveItemPrefab;

        [SerializeField]
        private GameObject _rootObject;

        private ObjectiveSystem _objectiveSystem;
        private List<ObjectiveItemView> _instantiatedObjectives = new List<ObjectiveItemView>();

        private void Awake()
        {
        }

        private void Start()
        {
            // The objective system comes from the game state, so subscribing waits until gameplay
            // has started.
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
                {

                    _objectiveSystem = gameState.ObjectiveSystem;
                    _objectiveSystem.OnObjectiveAddedEvent += HandleObjectiveAddedEvent;
                });
        }

        private void OnDestroy()
        {
            if (_objectiveSystem != null)
            {
                _objectiveSystem.OnObjectiveAddedEvent -= HandleObjectiveAddedEvent;
            }

            for (int i = 0; i < _instantiatedObjectives.Count; i++)
            {
                // Entries that already destroyed themselves compare equal to null and are skipped.
                if (_instantiatedObjectives[i] != null)
                {
                    // The handler is removed first so the entry's destroy event cannot remove it
                    // from the list while this loop walks it.
                    _instantiatedObjectives[i].OnViewDestroyedEvent -= HandleViewDestroyedEvent;
                    Destroy(_instantiatedObjectives[i]);
                }
            }
            _instantiatedObjectives.Clear();
        }

        private void AddObjective(ObjectiveModel objective)
        {
            ObjectiveItemView element = Instantiate<ObjectiveItemView>(_objectiveItemPrefab);
            element.OnViewDestroyedEvent += HandleViewDestroyedEvent;
            _instantiatedObjectives.Add(element);

            // Passing false keeps the prefab's local layout under the root instead of preserving
            // its world position.
            element.transform.SetParent(_rootObject.transform, false);

            // Initialize comes after parenting and starts the entry's fade-in.
            element.Initialize(objective);
        }

        private void HandleObjectiveAddedEvent(ObjectiveModel objective)
        {
            // Completed objectives, such as ones restored from a save as done, get no entry.
            if (!objective.Completed)
            {
                AddObjective(objective);
            }
        }

        private void HandleViewDestroyedEvent(ObjectiveItemView view)
        {
            view.OnViewDestroyedEvent -= HandleViewDestroyedEvent;

            _instantiatedObjectives.Remove(view);
        }
    }
}
