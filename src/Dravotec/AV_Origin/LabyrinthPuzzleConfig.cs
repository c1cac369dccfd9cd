/*
 * Inspector data for one labyrinth layout: a setup for each tile read by index, the commands to
 * run on completion, and the target tile's grid coordinates, each limited to 0–3 in the inspector.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class LabyrinthPuzzleConfig : MonoBehaviour
    {
        [SerializeField]
        private LabyrinthTileConfig[] _gridConfig;

        [SerializeField]
        private CommandBehaviour[] _puzzleCompletedCommands;

        [Range(0, 3)]
        [SerializeField]
        private int _targetTileX;

        [Range(0, 3)]
        [SerializeField]
        private int _targetTileY;

        /// <summary>
        /// tileIndex follows the manager's row-major order y * 4 + x, so the array needs at least
        /// 16 entries or SetConfig goes out of range.
        /// </summary>
        public LabyrinthTileConfig GetTileConfig(int tileIndex)
        {
            return _gridConfig[tileIndex];
        }

        private void Awake()
        {
        }

        public CommandBehaviour[] PuzzleCompletedCommands
        {
            get { return _puzzleCompletedCommands; }
        }

        public int TargetTileX
        {
            get { return _targetTileX; }
        }

        public int TargetTileY
        {
            get { return _targetTileY; }
        }

        /// <summary>
        /// The gate flags say closed, and the tile negates them into SetOpen calls.
        /// </summary>
        [Serializable]
        public class LabyrinthTileConfig
        {
            public LabyrinthTileBehaviour.RotationMethod tileRotationMethod;
            public bool topGateClosed;
            public bool rightGateClosed;
            public bool bottomGateClosed;
            public bool leftGateClosed;
        }
    }
}
