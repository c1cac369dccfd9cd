/*
 * Builds the windmill puzzle from one of several serialized configs, chosen by _usedPuzzleConfig.
 * It creates one grid per config entry and shows the matching number object. It then binds grid
 * and connector views to grids by index and returns a WindmillPuzzle wired to the voltage meter.
 */
using System;
using UnityEngine;


namespace Dravotec.AV_Origin
{
    public class WindmillPuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {
        [SerializeField]
        [Header("WindmillPuzzle Settings")]
        private int _usedPuzzleConfig;
        [SerializeField]
        private GameObject[] _numberObjects;
        [SerializeField]
        private WindmillConnectorConfig[] _connectorViewsPerGrid;
        [SerializeField]
        private WindmillGridView[] _gridViews;
        [SerializeField]
        private WindmillPuzzleConfig[] _puzzleConfigs;
        [SerializeField]
        private WindmillVoltageMeterBehaviour _voltageMeter;

        [SerializeField]
        [Header("Audio")]
        private AudioClip directionMovementAudio;
        [SerializeField]
        private AudioClip checkpointAudio;
        [SerializeField]
        private AudioClip puzzleCompletedAudio;
        [SerializeField]
        private AudioSource audioSource;

        protected override IPuzzle GetPuzzle()
        {
            // _usedPuzzleConfig must be a valid index into _puzzleConfigs.
            WindmillPuzzleConfig config = _puzzleConfigs[_usedPuzzleConfig];

            WindmillGrid[] grids = new WindmillGrid[config.grids.Length];
            for (int i = 0; i < grids.Length; i++)
            {
                WindmillPuzzleGridConfig gridConfig = config.grids[i];

                // Every grid except the last uses the checkpoint sound as its completion clip, and
                // the last grid gets the puzzle-completed sound. With 3 grids, grids 0 and 1 play
                // checkpointAudio and grid 2 plays puzzleCompletedAudio.
                if(i < grids.Length-1)
                {
                    grids[i] = new WindmillGrid(
                        gridConfig.gridWidth,
                        gridConfig.gridHeight,
                        gridConfig.gridVoltages,
                        gridConfig.exitVoltage,
                        directionMovementAudio,
                        checkpointAudio,
                        audioSource);
                }
                else
                {
                    grids[i] = new WindmillGrid(
                       gridConfig.gridWidth,
                       gridConfig.gridHeight,
                       gridConfig.gridVoltages,
                       gridConfig.exitVoltage,
                       directionMovementAudio,
                       puzzleCompletedAudio,
                       audioSource);
                }

                
            }

            for (int i = 0; i < _numberObjects.Length; i++)
            {
                // Only the number object at the same index as the chosen config stays active.
                _numberObjects[i].SetActive(i == _usedPuzzleConfig);
            }

            for (int i = 0; i < _gridViews.Length; i++)
            {
                // Views beyond the number of grids are left unbound. If there are fewer views than
                // grids, the extra grids have no view.
                if (grids.Length <= i)
                {
                    break;
                }

                _gridViews[i].SetGrid(grids[i]);
            }

            for (int i = 0; i < _connectorViewsPerGrid.Length; i++)
            {
                if (grids.Length <= i)
                {
                    break;
                }

                // Every connector view listed for grid i is bound to that same grid.
                for (int j = 0; j < _connectorViewsPerGrid[i].views.Length; j++)
                {
                    _connectorViewsPerGrid[i].views[j].SetGrid(grids[i]);
                }
            }

            return new WindmillPuzzle(UniquePuzzleID, grids, _voltageMeter);
        }

        /// <summary>
        /// Serialized grid layout; gridVoltages must hold gridWidth * gridHeight values, or
        /// WindmillGrid's constructor throws.
        /// </summary>
        [Serializable]
        private class WindmillPuzzleGridConfig
        {
            public int gridWidth;
            public int gridHeight;
            public int[] gridVoltages;
            public int exitVoltage;
        }

        [Serializable]
        private class WindmillPuzzleConfig
        {
            public WindmillPuzzleGridConfig[] grids;
        }

        [Serializable]
        private class WindmillConnectorConfig
        {
            public WindmillConnectorView[] views;
        }
    }
}
