/*
 * Runs the dynamite pipe puzzle over a list of pipes laid out six to a row. Each frame it animates
 * every pipe, lets the selected pipe take rotation input, moves the selection with directional
 * input, and recomputes which pipes connect to the source through the top row. Pulling the handle
 * hides the highlight, plays leak particles at connected open ends that lead nowhere, and
 * completes the puzzle if every pipe's rotation state passes. The handle's OnTimerPassed then
 * restores the highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using Dravotec.AV_Origin;

public class DynamitePipePuzzle : Puzzle
{
    public event EventHandler<object, System.EventArgs> OnSelectPipe;
    public event EventHandler<object, System.EventArgs> OnPuzzleSolve;
    /// <summary>
    /// Null until EnterPuzzle finds a rotatable pipe, and null again after a successful ExitPuzzle.
    /// </summary>
    private DynamitePipeSelectable selectedPipe;
    private readonly List<DynamitePipeSelectable> pipes;
    public DynamitePipeSelectable handle;

    public DynamitePipeSelectable startingPoint;
    
    public DynamitePipePuzzle(string puzzleID, List<DynamitePipeSelectable> pipes, DynamitePipeSelectable handle) : base(puzzleID)
    {
        this.pipes = pipes;
        this.handle = handle;

        // Pipes are scrambled once, when the puzzle object is created, not on each entry.
        for (int i = 0; i < pipes.Count; i++)
        {
            pipes[i].OnPuzzleStart();
        }
    }

    #region Entering the puzzle

    public override void EnterPuzzle()
    {
        base.EnterPuzzle();

        // Subscribed on every entry and removed only by an ExitPuzzle that completes.
        handle.OnRotatePipeOrPullHandle += HandlePulledHandle;
        handle.OnTimerPassed += HandleCheckingTimerPassed;

        // Selects the first rotatable pipe in list order; if none is rotatable, the selection
        // stays null and OnUpdate returns right after the base update.
        for (int i = 0; i < pipes.Count; i++)
        {
            if (pipes[i].isRotatable)
            {
                selectedPipe = pipes[i];
                selectedPipe.SetSelected();
                break;
            }
        }
    }

    #endregion

    #region Updating the puzzle

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Without a selection, even the pipe animations are skipped.
        if (selectedPipe == null) { return; }

        for (int i = 0; i < pipes.Count; i++)
        {
            pipes[i].OnUpdate();
        }

        if (selectedPipe != null)
        {
            selectedPipe.SelectedUpdate();
        }

        // Indices run row by row, six per row: plus or minus 1 is the same row, and plus or minus
        // 6 is the next or previous row. For example, index 8 is row 1, column 2.
        int selectID = pipes.IndexOf(selectedPipe);
        int rightID = selectID + 1;
        int leftID = selectID - 1;
        int upID = selectID + 6;
        int downID = selectID - 6;

        // Navigation is frozen while the handle turns, and the directions are tested in sequence,
        // so several can apply in one frame.
        if (!handle.isRotating)
        {
            if (PuzzleInput.IsLimitedPuzzleLeft())
            {
                // Scans back from the previous index for the first rotatable pipe. Because the
                // column test uses selectID, nothing moves from column 0, but from other columns
                // the scan can reach earlier rows when the pipes in between are fixed.
                for (int i = leftID; i >= 0; i--)
                {
                    if (pipes[i].isRotatable && selectID % 6 != 0)
                    {
                        selectedPipe.UnsetSelected();
                        selectedPipe = pipes[i];
                        selectedPipe.SetSelected();
                        EventHelper.RaiseEvent(this, OnSelectPipe, System.EventArgs.Empty); 
                        break;
                    }
                }
            }
            if (PuzzleInput.IsLimitedPuzzleRight())
            {
                // Same scan forward; a selection in column 5 (selectID % 6 == 5) does not move.
                for (int i = rightID; i < pipes.Count; i++)
                {
                    if (pipes[i].isRotatable && selectID % 6 != 5)
                    {
                        selectedPipe.UnsetSelected();
                        selectedPipe = pipes[i];
                        selectedPipe.SetSelected();
                        EventHelper.RaiseEvent(this, OnSelectPipe, System.EventArgs.Empty);
                        break;
                    }
                }
            }
            if (PuzzleInput.IsLimitedPuzzleDown())
            {
                // Down steps to index +6 if that pipe is rotatable; otherwise, from the first two
                // rows, it jumps +12 without checking. For example, from 3, if 9 is fixed, the
                // selection goes to 15. Reaching index 23 requires at least 24 pipes.
                if (selectID < 18 && pipes[upID].isRotatable)
                {
                    selectedPipe.UnsetSelected();
                    selectedPipe = pipes[upID];
                    selectedPipe.SetSelected();
                    EventHelper.RaiseEvent(this, OnSelectPipe, System.EventArgs.Empty);
                }
                else if (selectID < 12)
                {
                    selectedPipe.UnsetSelected();
                    selectedPipe = pipes[selectID + 12];
                    selectedPipe.SetSelected();
                    EventHelper.RaiseEvent(this, OnSelectPipe, System.EventArgs.Empty);
                }
            }
            if (PuzzleInput.IsLimitedPuzzleUp())
            {
                // Up mirrors Down: index -6 if that pipe is rotatable, otherwise a -12 jump from
                // row 2 onward. For example, 20 goes to 8 when 14 is fixed.
                if (selectID > 5 && pipes[downID].isRotatable)
                {
                    selectedPipe.UnsetSelected();
                    selectedPipe = pipes[downID];
                    selectedPipe.SetSelected();
                    EventHelper.RaiseEvent(this, OnSelectPipe, System.EventArgs.Empty);
                }
                else if (selectID > 11)
                {
                    selectedPipe.UnsetSelected();
                    selectedPipe = pipes[selectID - 12];
                    selectedPipe.SetSelected();
                    EventHelper.RaiseEvent(this, OnSelectPipe, System.EventArgs.Empty);
                }
            }
        }
        RefreshConnections();
    }

    #endregion

    #region Puzzle Event Handlers


    private void HandlePulledHandle(object sender, System.EventArgs e)
    {
        if (selectedPipe != null)
        {
            selectedPipe.UnsetSelected();
        }
        // Connections are recomputed right before CheckAnswer, which plays leaks only for pipes
        // marked connected.
        RefreshConnections();
        CheckAnswer();
    }

    /// <summary>
    /// Clears every flag first, so pipes cut off since the last run lose it. The fill is then
    /// seeded from top-row pipes 1 to 4 whose top end (OpenEnds[0]) is open; pipes 0 and 5 never
    /// seed it.
    /// </summary>
    private void RefreshConnections()
    {
        // First, check which pipes are connected to the start
        for (int i = 0; i < pipes.Count; i++)
        {
            pipes[i].isConnectedToMain = false;
        }

        if (pipes[1].OpenEnds[0] == 1)
        {
            pipes[1].RefreshConnection();
        }

        if (pipes[2].OpenEnds[0] == 1)
        {
            pipes[2].RefreshConnection();
        }

        if (pipes[3].OpenEnds[0] == 1)
        {
            pipes[3].RefreshConnection();
        }

        if (pipes[4].OpenEnds[0] == 1)
        {
            pipes[4].RefreshConnection();
        }
    }

    /// <summary>
    /// Re-highlights the selection that HandlePulledHandle unhighlighted.
    /// </summary>
    private void HandleCheckingTimerPassed(object sender, System.EventArgs e)
    {
        if (selectedPipe != null)
        {
            selectedPipe.SetSelected();
        }
    }

    private void CheckAnswer()
    {
        // Check if any connected openEnds are not facing into other openEnds, and play the leak particles there

        for (int i = 0; i < pipes.Count; i++)
        {
            // Each open side of a connected pipe leaks if there is no neighbour on that side or
            // the neighbour's facing end is closed. Facing pairs are left and right (indices 3 and
            // 1) and bottom and top (indices 2 and 0); a missing particle object only skips the
            // effect.
            if (pipes[i].isConnectedToMain)
            {
                if (pipes[i].OpenEnds[3] == 1)
                {
                    if (pipes[i].LeftPipe != null)
                    {
                        if (pipes[i].LeftPipe.OpenEnds[1] != 1)
                        {
                            if (pipes[i].Particles != null)
                            {
                                pipes[i].Particles.PlayLeftParticles();
                            }
                            Debug.Log("Particles shitting left");
                        }
                    }
                    else
                    {
                        if (pipes[i].Particles != null)
                        {
                            pipes[i].Particles.PlayLeftParticles();
                        }
                        Debug.Log("Particles shitting left");
                    }
                }
                if (pipes[i].OpenEnds[1] == 1)
                {
                    if (pipes[i].RightPipe != null)
                    {
                        if (pipes[i].RightPipe.OpenEnds[3] != 1)
                        {
                            if (pipes[i].Particles != null)
                            {
                                pipes[i].Particles.PlayRightParticles();
                            }
                            Debug.Log("Particles shitting right");
                        }
                    }
                    else 
                    {
                        if (pipes[i].Particles != null)
                        {
                            pipes[i].Particles.PlayRightParticles();
                        }
                        Debug.Log("Particles shitting right");
                    }
                }
                if (pipes[i].OpenEnds[2] == 1)
                {
                    if (pipes[i].BelowPipe != null)
                    {
                        if (pipes[i].BelowPipe.OpenEnds[0] != 1)
                        {
                            if (pipes[i].Particles != null)
                            {
                                pipes[i].Particles.PlayBottomParticles();
                            }
                            Debug.Log("Particles shitting down");
                        }
                    }
                    else 
                    {
                        if (pipes[i].Particles != null)
                        {
                            pipes[i].Particles.PlayBottomParticles();
                        }
                        Debug.Log("Particles shitting down");
                    }
                }
                if (pipes[i].OpenEnds[0] == 1)
                {
                    if (pipes[i].AbovePipe != null)
                    {
                        if (pipes[i].AbovePipe.OpenEnds[2] != 1)
                        {
                            if (pipes[i].Particles != null)
                            {
                                pipes[i].Particles.PlayTopParticles();
                            }
                            Debug.Log("Particles shitting above");
                        }
                    }
                    else 
                    {
                        if (pipes[i].Particles != null)
                        {
                            pipes[i].Particles.PlayTopParticles();
                        }
                        Debug.Log("Particles shitting above");
                    }
                }
            }
        }

        // Correctness reads only rotation states, not connections. A four-way pipe passes in any
        // state, a two-way pipe in state 0 or 2, and any other pipe only in state 0; a two-way
        // pipe at state 1 fails.
        bool correct = true;
        
        for(int i = 0; i < pipes.Count; i++)
		{
            // If side pipe is one side or flipped
            if (pipes[i].PipeState != 0 && !pipes[i].isFourway)
            {
                // If side pipe has two side pipes but is left/right
                if (pipes[i].isTwoway && pipes[i].PipeState != 0 && pipes[index: i].PipeState != 2)
                {
                    correct = false;
                }
                // If side pipe has one side pipe
                else if (!pipes[i].isTwoway) 
                {
                    correct = false;
                }
            }
		}

        if (correct)
        {
            SetCompleted();
        }
    }

    #endregion


    #region Exiting the puzzle

    public override void ExitPuzzle()
    {

        // If any pipe is still turning, the method returns without unselecting, unsubscribing or
        // calling base.ExitPuzzle.
        bool rotatingPipeCheck = true;

        // Check if any pipe is rotating
        for (int i = 0; i < pipes.Count; i++)
        {
            if (pipes[i].isRotating)
            {
                rotatingPipeCheck = false;
                break;
            }
        }

        if (rotatingPipeCheck)
        {
            if (selectedPipe != null)
            {
                selectedPipe.UnsetSelected();
                selectedPipe = null;
            }
            handle.OnRotatePipeOrPullHandle -= HandlePulledHandle;
            handle.OnTimerPassed -= HandleCheckingTimerPassed;
            base.ExitPuzzle();
        }
               
    }
    #endregion

    public override void SetCompleted()
    {
        // OnPuzzleSolve is raised before the base completion logic runs.
        EventHelper.RaiseEvent(this, OnPuzzleSolve, System.EventArgs.Empty);

        base.SetCompleted();
    }
}
