/*
 * Runs the labyrinth game over the tile manager's 4x4 grid; holding an active configuration is
 * what makes the puzzle active. Entering the entrance picks the first configuration whose
 * conditions pass, applies it to the grid and marks its target tile. Each activated grid tile is
 * tested for an open path to a neighbour. A dead end drops the configuration and runs the stuck
 * commands, while reaching the target moves the marker to the exit. Entering the exit after that
 * closes every gate, deactivates the pressed tiles, runs the configuration's completion commands
 * and leaves the exit tile active.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class LabyrinthPuzzle : MonoBehaviour
    {
        [SerializeField]
        private LabyrinthTilesManager _tilesManager;

        [Header("Puzzle Config")]
        [SerializeField]
        private ConditionedPuzzleConfig[] _puzzleConfigurations;

        [SerializeField]
        private CommandBehaviour[] _stuckCommands;

        [SerializeField]
        private CommandBehaviour[] _onTargetReachedCommands;

        [SerializeField]
        private CommandBehaviour[] _onTargetReachedResetCommands;

        private LabyrinthPuzzleConfig _activeConfig;
        private ILabyrinthTile _currentTargetTile;
        private bool _targetReached;

        public bool IsPuzzleActive
        {
            get { return _activeConfig != null; }
        }

        /// <summary>
        /// Array order sets priority: the first entry whose conditions pass wins. Null means none
        /// apply, which leaves the puzzle inactive.
        /// </summary>
        public LabyrinthPuzzleConfig FirstPassedConfig
        {
            get
            {
                for (int i = 0; i < _puzzleConfigurations.Length; i++)
                {
                    if (_puzzleConfigurations[i].PassesConditions)
                    {
                        return _puzzleConfigurations[i].puzzleConfig;
                    }
                }

                return null;
            }
        }

        private void Awake()
        {
        }

        private void Start()
        {
            _tilesManager.OnEnteranceTileEnteredEvent += HandleEnteranceTileEnteredEvent;
            _tilesManager.OnGridTileActivatedEvent += HandleGridTileActivatedEvent;
            _tilesManager.OnExitTileEnteredEvent += HandleExitTileEnteredEvent;

            // Start runs after every Awake, so the manager's tiles already exist when Reset uses
            // them.
            Reset();
        }

        private void OnDestroy()
        {
            _tilesManager.OnEnteranceTileEnteredEvent -= HandleEnteranceTileEnteredEvent;
            _tilesManager.OnGridTileActivatedEvent -= HandleGridTileActivatedEvent;
            _tilesManager.OnExitTileEnteredEvent -= HandleExitTileEnteredEvent;
        }

        public void Reset()
        {
            _tilesManager.Reset();

            SetTargetTile(_tilesManager.EnteranceTile);
            SetTargetReached(false);
        }

        /// <summary>
        /// Commands fire only on a change. True runs the target-reached commands, a return to false
        /// runs the reset commands, and a repeated value does nothing.
        /// </summary>
        private void SetTargetReached(bool reached)
        {
            if (_targetReached == reached)
            {
                return;
            }

            _targetReached = reached;

            CommandBehaviour[] targetCommands = reached ? _onTargetReachedCommands : _onTargetReachedResetCommands;
            for (int i = 0; i < targetCommands.Length; i++)
            {
                targetCommands[i].Execute();
            }
        }

        /// <summary>
        /// A tile is free when at least one open gate faces a neighbour inside the grid whose
        /// facing gate is also open; 0 and 3 are the grid bounds. Example: a tile at (3, 1) with
        /// only its right gate open is stuck, since GridX 3 has no right neighbour.
        /// </summary>
        private bool IsStuck(ILabyrinthTile tile)
        {
            if (tile.TopGate.IsOpen &&
                 tile.GridY != 0 &&
                 _tilesManager.GetTile(tile.GridX, tile.GridY - 1).BottomGate.IsOpen)
            {
                return false;
            }

            if (tile.RightGate.IsOpen &&
                 tile.GridX != 3 &&
                 _tilesManager.GetTile(tile.GridX + 1, tile.GridY).LeftGate.IsOpen)
            {
                return false;
            }

            if (tile.BottomGate.IsOpen &&
                 tile.GridY != 3 &&
                 _tilesManager.GetTile(tile.GridX, tile.GridY + 1).TopGate.IsOpen)
            {
                return false;
            }

            if (tile.LeftGate.IsOpen &&
                tile.GridX != 0 &&
                _tilesManager.GetTile(tile.GridX - 1, tile.GridY).RightGate.IsOpen)
            {
                return false;
            }

            return true;
        }

        private void SetTargetTile(ILabyrinthTile tile)
        {
            if (_currentTargetTile != null)
            {
                _currentTargetTile.SetTarget(false);
            }

            _currentTargetTile = tile;

            if (_currentTargetTile != null)
            {
                _currentTargetTile.SetTarget(true);
            }
        }

        /// <summary>
        /// Does nothing while a run is active, and stays inactive if no configuration passes its
        /// conditions.
        /// </summary>
        private void HandleEnteranceTileEnteredEvent(ILabyrinthTile tile)
        {
            if (!IsPuzzleActive)
            {
                _activeConfig = FirstPassedConfig;

                if (_activeConfig == null)
                {
                    return;
                }

                _tilesManager.SetConfig(_activeConfig);

                tile.Activate();
                _tilesManager.SetPuzzleActive(IsPuzzleActive);

                SetTargetTile(_tilesManager.GetTile(_activeConfig.TargetTileX, _activeConfig.TargetTileY));
            }
        }

        /// <summary>
        /// The stuck test comes first, so a dead end on the target tile still fails the run. After
        /// a dead end, SetPuzzleActive(false) makes the manager ignore grid tiles until the
        /// entrance starts a new run.
        /// </summary>
        private void HandleGridTileActivatedEvent(ILabyrinthTile tile)
        {
            bool stuck = IsStuck(tile);
            if (!stuck)
            {
                if (IsPuzzleActive && tile.GridX == _activeConfig.TargetTileX && tile.GridY == _activeConfig.TargetTileY)
                {
                    SetTargetReached(true);

                    SetTargetTile(_tilesManager.ExitTile);
                }
            }
            else
            {
                _activeConfig = null;
                SetTargetReached(false);

                for (int i = 0; i < _stuckCommands.Length; i++)
                {
                    _stuckCommands[i].Execute();
                }

                _tilesManager.SetPuzzleActive(IsPuzzleActive);
            }
        }

        /// <summary>
        /// Entering the exit with no run active, or before the target is reached, does nothing. The
        /// configuration is cleared only after its commands have been read from it.
        /// </summary>
        private void HandleExitTileEnteredEvent(ILabyrinthTile tile)
        {
            if (IsPuzzleActive && _targetReached)
            {
                _tilesManager.EnteranceTile.Deactivate();
                _tilesManager.SetAllGatesOpen(false);
                _tilesManager.DeactiveTiles();

                for (int i = 0; i < _activeConfig.PuzzleCompletedCommands.Length; i++)
                {
                    _activeConfig.PuzzleCompletedCommands[i].Execute();
                }

                _activeConfig = null;
                _tilesManager.ExitTile.Activate();
                SetTargetTile(null);
            }
        }

        /// <summary>
        /// Pairs a configuration with the conditions that gate it; an empty condition array passes.
        /// </summary>
        [Serializable]
        private class ConditionedPuzzleConfig
        {
            [SerializeField]
            private Condition[] _conditions;

            public LabyrinthPuzzleConfig puzzleConfig;

            public bool PassesConditions
            {
                get
                {
                    for (int i = 0; i < _conditions.Length; i++)
                    {
                        if (!_conditions[i].Passes)
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }
        }
    }
}
