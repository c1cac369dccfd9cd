/*
 * Runs a sequence of windmill grids one at a time. Entering the puzzle resets every grid and
 * selects the first. Each frame forwards input to the selected grid and shows its voltage on the
 * meter, and a grid's completed event advances the selection. Once the index passes the last grid,
 * the puzzle reports completion.
 */
using System;
using UnityEngine;


namespace Dravotec.AV_Origin
{
    public class WindmillPuzzle : Puzzle
    {
        private readonly WindmillGrid[] _grids;
        private readonly WindmillVoltageMeterBehaviour _voltageMeterView;

        private int _selectedGridIndex;

        public WindmillPuzzle(string puzzleID, WindmillGrid[] grids, WindmillVoltageMeterBehaviour voltageMeterView)
            : base(puzzleID)
        {
            if (grids == null)
                throw new ArgumentNullException("grids");
            if (grids.Length == 0)
                throw new ArgumentException("Grids cannot be empty");
            if (voltageMeterView == null)
                throw new ArgumentNullException("voltageMeterView");

            _grids = grids;
            _voltageMeterView = voltageMeterView;
        }

        /// <summary>
        /// False both after exit (index -1) and after the last grid is done (index equal to the
        /// grid count).
        /// </summary>
        private bool HasSelectedGrid
        {
            get { return _selectedGridIndex >= 0 && _selectedGridIndex < _grids.Length; }
        }

        private WindmillGrid SelectedGrid
        {
            get { return _grids[_selectedGridIndex]; }
        }


        public override void EnterPuzzle()
        {
            base.EnterPuzzle();

            //Reset all grids
            for (int i = 0; i < _grids.Length; i++)
            {
                _grids[i].Reset();
            }

            //Select the first
            SelectGrid(0);
        }

        public override void ExitPuzzle()
        {
            base.ExitPuzzle();

            //No grid selected
            SelectGrid(-1);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            //Update selection
            if (HasSelectedGrid)
            {
                SelectedGrid.OnSelectedUpdate();
            }

            if (HasSelectedGrid)
            {
                _voltageMeterView.SetVoltage(SelectedGrid.TotalVoltage);
            }

            if (CheckCompleted())
            {
                SetCompleted();
            }
        }

        private bool CheckCompleted()
        {
            // True only after the last grid completes: with 3 grids, completing grid 2 sets the
            // index to 3. The -1 set by exit doesn't count.
            return _selectedGridIndex >= _grids.Length;
        }

        /// <summary>
        /// Only the selected grid's completed event is subscribed, so completing a grid that is no
        /// longer selected doesn't advance the puzzle.
        /// </summary>
        private void SelectGrid(int index)
        {
            if (HasSelectedGrid)
            {
                SelectedGrid.OnCompletedEvent -= HandleGridCompletedEvent;
            }

            _selectedGridIndex = index;

            if (HasSelectedGrid)
            {
                SelectedGrid.OnCompletedEvent += HandleGridCompletedEvent;
            }
        }

        private void HandleGridCompletedEvent(WindmillGrid grid)
        {
            SelectGrid(_selectedGridIndex + 1);
        }
    }
}
