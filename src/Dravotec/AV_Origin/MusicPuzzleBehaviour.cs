/*
 * Runs a timed airflow check that pairs the airflow at index i with the instrument at the same
 * index in the serialized arrays. While every active condition passes, a countdown calls
 * ActivateAir every _airflowTimeStep seconds. ActivateAir judges each airflow by the instruments
 * within _airflowInstrumentRange and triggers empty, correct or incorrect feedback. When every
 * airflow finds its own instrument, all completion commands run and a mounted pushable is
 * dismounted. The pushable controller is only obtained once the gameplay-started event fires.
 */
using UnityEngine;
using Dravotec.Common.Pushables;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Behaviour for basic music puzzle
    /// </summary>
    public class MusicPuzzleBehaviour : MonoBehaviour
    {
        #region Constants

        /// <summary>
        /// This is a distance in world units; OnDrawGizmos draws a sphere of this radius around
        /// each airflow.
        /// </summary>
        private const float _airflowInstrumentRange = 0.4f;

        #endregion // Constants

        #region Components/Settings

        [SerializeField]
        [Header("Settings")]
        private float _airflowTimeStep = 3.0f;

        [SerializeField]
        [Header("Conditions/Commands")]
        private Condition[] _activeConditions = null;

        [SerializeField]
        private CommandBehaviour[] _completionCommands = null;

        [SerializeField]
        [Header("Components")]
        private MusicPuzzleAirflowBehaviour[] _airflows = null;

        [SerializeField]
        private MusicPuzzleInstrumentBehaviour[] _instruments = null;

        #endregion // Components/Settings

        #region Runtime

        private Dravotec.Common.Pushables.IPushableController _pushableController;

        /// <summary>
        /// Only decreases while the puzzle is active and keeps its partial value otherwise, so
        /// resuming continues the interval rather than restarting it.
        /// </summary>
        private float _timeTillNextAir;

        #endregion // Runtime

        #region Accessors

        /// <summary>
        /// Whether or not the puzzle is active
        /// </summary>
        public bool IsPuzzleActive
        {
            get
            {
                // An empty conditions array makes the puzzle always active.
                for (int i = 0; i < _activeConditions.Length; i++)
                {
                    if (!_activeConditions[i].Passes)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        #endregion // Accessors

        #region Behaviour

        private void Awake()
        {
            _timeTillNextAir = _airflowTimeStep;
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) => {
                _pushableController = gameState.PushableControllerBehaviour.PushableController;
            });
        }

        private void Update()
        {
            if (IsPuzzleActive)
            {
                _timeTillNextAir -= Time.deltaTime;
                if (_timeTillNextAir <= 0.0f)
                {
                    ActivateAir();
                    _timeTillNextAir = _airflowTimeStep;
                }
            }
        }

        private void ActivateAir()
        {
            bool completed = true;
            
            for (int i = 0; i < _airflows.Length; i++)
            {
                bool correctInstrument = false;
                // Instruments are scanned in index order, and the first one in range decides the
                // result: if instrument 0 is near airflow 1, airflow 1 plays incorrect even when
                // instrument 1 is also near.
                for (int j = 0; j < _instruments.Length; j++)
                {
                    if (Vector3.Distance(_instruments[j].transform.position, _airflows[i].transform.position) < _airflowInstrumentRange)
                    {
                        correctInstrument = true;
                        if (j == i)
                        {
                            _airflows[i].ActivateCorrect();
                            _instruments[j].ActivateCorrect();
                            break;
                        }
                        else
                        {
                            completed = false;
                            _airflows[i].ActivateIncorrect();
                            break;
                        }
                    }
                    else if (j == i)
                    {
                        // Instrument i being out of range of airflow i is enough to block
                        // completion; the scan continues, so another nearby instrument still
                        // produces incorrect feedback.
                        completed = false;
                    }
                }

                // When no instrument is in range at all, the airflow plays its empty feedback.
                if (!correctInstrument)
                {
                    _airflows[i].ActivateEmpty();
                }
            }

            // Completion is rechecked on every tick, so while the puzzle stays active and the
            // layout stays solved, the commands run again at each time step.
            if (completed) {
                for (int i = 0; i < _completionCommands.Length; i++) {
                    _completionCommands[i].Execute();
                }

				// Furthermore, when the music puzzle is complete, if the pushable is mounted, kick the player off the pushable.
				if (_pushableController.IsMounted) {
					_pushableController.Dismount();
				}

            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            for (int i = 0; i < _airflows.Length; i++)
            {
                if (_airflows[i] != null)
                {
                    Gizmos.DrawWireSphere(_airflows[i].transform.position, _airflowInstrumentRange);
                }
            }
        }
        #endregion // Behaviour
    }
}
