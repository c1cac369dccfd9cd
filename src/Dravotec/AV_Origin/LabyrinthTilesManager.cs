/*
 * Builds and owns the labyrinth tiles: an entrance, an exit and a 4x4 grid laid out from a corner
 * transform. Entering a grid tile while the puzzle is active activates it and deactivates the
 * previous one. Grid activations, entrance entries and exit entries are re-raised as the manager's
 * own events. It also applies a configuration to all sixteen grid tiles, opens or closes every
 * grid gate, and resets the tiles. Tiles are created in Awake and subscribed in Start, so other
 * components can query them from their own Start.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class LabyrinthTilesManager : MonoBehaviour
    {
        public event ContextEventHandler<ILabyrinthTile> OnGridTileActivatedEvent;
        public event ContextEventHandler<ILabyrinthTile> OnEnteranceTileEnteredEvent;
        public event ContextEventHandler<ILabyrinthTile> OnExitTileEnteredEvent;

        [SerializeField]
        private LabyrinthTileBehaviour _tilePrefab;

        [SerializeField]
        private Transform _enteranceLocation;

        [SerializeField]
        private Transform _exitLocation;

        [SerializeField]
        private Transform _topLeftLocation;

        /// <summary>
        /// Spacing between tile centres: x along the corner's forward axis, y along its right axis.
        /// </summary>
        private static readonly Vector2 _gridSize = new Vector2(6.8f, 6.85f);

        private ILabyrinthTile _enteranceTile;
        private ILabyrinthTile _exitTile;
        private ILabyrinthTile[] _tiles;

        /// <summary>
        /// The grid tile pressed most recently, and the only one DeactiveTiles turns off.
        /// </summary>
        private ILabyrinthTile _lastActivatedTile;

        /// <summary>
        /// Set by the puzzle; while it is false, entering grid tiles does nothing.
        /// </summary>
        private bool _isPuzzleActive;

        public ILabyrinthTile EnteranceTile
        {
            get { return _enteranceTile; }
        }

        public ILabyrinthTile ExitTile
        {
            get { return _exitTile; ; }
        }

        private void Awake()
        {
            // Entrance and exit never get Initialize, so they have no gates and their grid
            // coordinates stay 0.
            _enteranceTile = InstantiateTile(_enteranceLocation.position);
            _exitTile = InstantiateTile(_exitLocation.position);

            BuildGrid();
        }

        private void Start()
        {
            for (int i = 0; i < _tiles.Length; i++)
            {
                _tiles[i].OnTileEnteredEvent += HandleGridTileEnteredEvent;
                _tiles[i].OnTileActivatedEvent += HandleGridTileActivatedEvent;
            }

            _enteranceTile.OnTileEnteredEvent += HandleEnteranceEnteredEvent;
            _exitTile.OnTileEnteredEvent += HandleExitEnteredEvent;
        }

        private void OnDestroy()
        {
            for (int i = 0; i < _tiles.Length; i++)
            {
                _tiles[i].OnTileEnteredEvent -= HandleGridTileEnteredEvent;
                _tiles[i].OnTileActivatedEvent -= HandleGridTileActivatedEvent;
            }

            _enteranceTile.OnTileEnteredEvent -= HandleEnteranceEnteredEvent;
            _exitTile.OnTileEnteredEvent -= HandleExitEnteredEvent;
        }

        private void BuildGrid()
        {
            // Each grid tile is initialized with its coordinates right after spawning, which
            // creates its gates.
            _tiles = new ILabyrinthTile[16];

            for (int y = 0; y < 4; y++)
            {
                for (int x = 0; x < 4; x++)
                {
                    _tiles[GetTileIndex(x, y)] = InstantiateTile(GetGridPosition(x, y));
                    _tiles[GetTileIndex(x, y)].Initialize(x, y);
                }
            }
        }

        private ILabyrinthTile InstantiateTile(Vector3 position)
        {
            LabyrinthTileBehaviour tile = Instantiate(_tilePrefab);
            tile.transform.SetParent(transform, false);
            tile.transform.position = position;

            return tile;
        }

        private Vector3 GetGridPosition(int x, int y)
        {
            // Example: (2, 1) lies at the corner plus 2 × 6.8 along forward and 1 × 6.85 along
            // right.
            return _topLeftLocation.position + (_topLeftLocation.forward * x * _gridSize.x + _topLeftLocation.right * y * _gridSize.y);
        }

        private int GetTileIndex(int x, int y)
        {
            // Row-major order: (3, 2) maps to 2 * 4 + 3 = 11. There is no bounds check, so callers
            // must keep x and y within 0–3.
            return y * 4 + x;
        }

        public ILabyrinthTile GetTile(int x, int y)
        {
            return _tiles[GetTileIndex(x, y)];
        }

        public void SetPuzzleActive(bool active)
        {
            _isPuzzleActive = active;
        }

        /// <summary>
        /// Grid tile i takes configuration entry i, so the entries follow the same row-major order.
        /// </summary>
        public void SetConfig(LabyrinthPuzzleConfig config)
        {
            for (int i = 0; i < _tiles.Length; i++)
            {
                _tiles[i].SetTileConfig(config.GetTileConfig(i));
            }
        }

        public void Reset()
        {
            // Only the last activated grid tile is deactivated. Gates are opened on grid tiles
            // only, since the entrance and exit have none.
            DeactiveTiles();
            _enteranceTile.Deactivate();
            _exitTile.Deactivate();
            SetAllGatesOpen(true);
        }

        public void DeactiveTiles()
        {
            if (_lastActivatedTile != null)
            {
                _lastActivatedTile.Deactivate();
                _lastActivatedTile = null;
            }
        }

        public void SetAllGatesOpen(bool open)
        {
            for (int i = 0; i < _tiles.Length; i++)
            {
                _tiles[i].TopGate.SetOpen(open);
                _tiles[i].RightGate.SetOpen(open);
                _tiles[i].BottomGate.SetOpen(open);
                _tiles[i].LeftGate.SetOpen(open);
            }
        }

        private void OnDrawGizmos()
        {
            if (_topLeftLocation == null)
            {
                return;
            }

            for (int y = 0; y < 4; y++)
            {
                for (int x = 0; x < 4; x++)
                {
                    Gizmos.DrawSphere(GetGridPosition(x, y), 0.1f);
                }
            }
        }

        #region Puzzle logic
        private void HandleGridTileEnteredEvent(ILabyrinthTile tile)
        {
            if (!_isPuzzleActive)
            {
                return;
            }

            // Re-entering the already active tile does nothing. Entering a new one turns the
            // previous tile off first, so only one grid tile stays pressed.
            if (!tile.IsActivated)
            {
                if (_lastActivatedTile != null)
                {
                    _lastActivatedTile.Deactivate();
                }

                _lastActivatedTile = tile;
                tile.Activate();
            }
        }

        private void HandleEnteranceEnteredEvent(ILabyrinthTile tile)
        {
            // Entrance and exit events are passed on whatever the active flag is; the puzzle
            // filters them.
            EventHelper.RaiseEvent<ILabyrinthTile>(tile, OnEnteranceTileEnteredEvent);
        }

        private void HandleExitEnteredEvent(ILabyrinthTile tile)
        {
            EventHelper.RaiseEvent<ILabyrinthTile>(tile, OnExitTileEnteredEvent);
        }

        private void HandleGridTileActivatedEvent(ILabyrinthTile tile)
        {
            EventHelper.RaiseEvent<ILabyrinthTile>(tile, OnGridTileActivatedEvent);
        }
        #endregion
    }
}
