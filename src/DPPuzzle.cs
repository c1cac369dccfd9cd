/*
 * Runs a wire-routing puzzle. Directional input moves a highlight between connectors, and the
 * selected connector handles its own interaction. Check spreads power from the power connector
 * along wires, and a nailed connector stops it. When the lamp at correctID reports completion, a
 * two-second timer starts; when it ends, the puzzle is completed and OnPuzzleComplete is raised.
 * EnterPuzzle must run before OnUpdate, because navigation dereferences the selected connector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dravotec.AV_Origin;

public class DPPuzzle : Puzzle
{
    public event EventHandler<object, EventArgs> OnSelectConnector;
    public event EventHandler<object, EventArgs> OnActivateNail;
    public event EventHandler<object, EventArgs> OnNailCorrect;

    public event EventHandler<object, EventArgs> OnPuzzleComplete;
    /// <summary>
    /// Supplied by the constructor; index 0 is selected on entry, so the list must not be empty.
    /// </summary>
    private readonly List<DPConnectorSelectable> Connections;
    private DPConnectorSelectable selectedConnect;

    public DPLooseNail Nail1;
    public DPLooseNail1 Nail2;
    public DPLooseNail2 Nail3;
    public List<DPWireConnector> lights;
    public DPWireConnector powerConnector;

    public int nailCount = 3;
    /// <summary>
    /// Wires already walked during the current Check, so a loop of wires is followed only once.
    /// </summary>
    private List<DPWire> checkedWires = new List<DPWire>();


    public int correctID;
    public bool timerStarted;
    private float timeRemaining;
    private Action cachedTimerAction;

    public DPPuzzle(string puzzleID, List<DPConnectorSelectable> Connections, DPLooseNail Nail1, DPLooseNail1 Nail2,
        DPLooseNail2 Nail3, DPWireConnector powerConnector, List<DPWireConnector> lights, int correctLampID) : base(puzzleID)
    {
        this.Connections = Connections;
        this.Nail1 = Nail1;
        this.Nail2 = Nail2;
        this.Nail3 = Nail3;
        this.lights = lights;
        this.powerConnector = powerConnector;
        this.correctID = correctLampID;
    }


    #region Entering the puzzle

    public override void EnterPuzzle()
    {
        base.EnterPuzzle();

        selectedConnect = Connections[0];
        selectedConnect.SetSelected();
        // Only the lamp at correctID can finish the puzzle; ExitPuzzle removes this handler again.
        lights[correctID].PuzzleCompleted += CompletedHandler;
        for (int i = 0; i <= Connections.Count - 1; i++)
        {
            Connections[i].SetPuzzle(this);
        }

        for (int i = 0; i <= lights.Count - 1; i++)
        {
            lights[i].SetPuzzle(this);
        }
    }
    #endregion

    #region Exiting puzzle

    public override void ExitPuzzle()
    {
        // Every connector is unnailed and unhighlighted, so the next EnterPuzzle starts with no
        // nails placed and no highlight.
        for (int i = 0; i < Connections.Count; i++)
        {
            Connections[i].Unnail();
            Connections[i].UnsetSelected();
        }

        selectedConnect = null;
        Nail1.Appear();
        Nail2.Appear();
        Nail3.Appear();
        lights[correctID].PuzzleCompleted -= CompletedHandler;
        base.ExitPuzzle();
    }
    #endregion

    #region Updating the puzzle

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (timerStarted)
        {
            timeRemaining -= Time.deltaTime;
            if (timeRemaining <= 0)
            {
                // The flag is cleared before the action runs, so the action could start a new
                // timer without StartTimer throwing.
                timerStarted = false;
                cachedTimerAction();
            }
        }

        // The four direction checks run one after another, so several presses in one frame can
        // move the selection more than once; a null neighbour blocks that direction.
        if (PuzzleInput.IsLimitedPuzzleLeft() && selectedConnect.LeftArr != null)
        {
            selectedConnect.UnsetSelected();
            selectedConnect = selectedConnect.LeftArr;
            selectedConnect.SetSelected();
            EventHelper.RaiseEvent(this, OnSelectConnector, EventArgs.Empty);
        }

        if (PuzzleInput.IsLimitedPuzzleRight() && selectedConnect.RightArr != null)
        {
            selectedConnect.UnsetSelected();
            selectedConnect = selectedConnect.RightArr;
            selectedConnect.SetSelected();
            EventHelper.RaiseEvent(this, OnSelectConnector, EventArgs.Empty);
        }

        if (PuzzleInput.IsLimitedPuzzleUp() && selectedConnect.UpArr != null)
        {
            selectedConnect.UnsetSelected();
            selectedConnect = selectedConnect.UpArr;
            selectedConnect.SetSelected();
            EventHelper.RaiseEvent(this, OnSelectConnector, EventArgs.Empty);
        }

        if (PuzzleInput.IsLimitedPuzzleDown() && selectedConnect.DownArr != null)
        {
            selectedConnect.UnsetSelected();
            selectedConnect = selectedConnect.DownArr;
            selectedConnect.SetSelected();
            EventHelper.RaiseEvent(this, OnSelectConnector, EventArgs.Empty);
        }

        if (selectedConnect != null)
        {
            selectedConnect.SelectedUpdate();
        }


        // Visibility is reapplied every frame from nailCount. For example, 2 hides Nail1 and shows
        // Nail2 and Nail3, and 0 hides all three.
        if (nailCount < 3)
        {
            Nail1.VanishingAct();
        }
        else
        {
            Nail1.Appear();
        }
        if (nailCount < 2)
        {
            Nail2.VanishingAct();
        }
        else
        {
            Nail2.Appear();
        }
        if (nailCount < 1)
        {
            Nail3.VanishingAct();
        }
        else
        {
            Nail3.Appear();
        }
    }

    public void Check()
    {
        // Only the lights are reset; other connectors keep the isPowered value from earlier checks
        // until the walk reaches them again.
        lights.ForEach(light => { light.isPowered = false; });
        checkedWires.Clear();

        CheckWireConnectWires(powerConnector);
    }

    /// <summary>
    /// Depth-first walk. A nailed connector blocks power and is not marked. Any other connector is
    /// marked powered, and each wire not yet in checkedWires is followed to all of its connectors
    /// except this one. For example, with power, then wire A, then a lamp, a nailed lamp stays
    /// unpowered.
    /// </summary>
    private void CheckWireConnectWires(DPWireConnector wireConnector)
    {
        if (!wireConnector.isNailed)
        {
            wireConnector.isPowered = true;
            for (int i = 0; i < wireConnector.wires.Count; i++)
            {
                if (checkedWires.Contains(wireConnector.wires[i]))
                    continue;
                checkedWires.Add(wireConnector.wires[i]);
                for (int x = 0; x < wireConnector.wires[i].connectors.Count; x++)
                {
                    if (wireConnector.wires[i].connectors[x] != wireConnector)
                        CheckWireConnectWires(wireConnector.wires[i].connectors[x]);
                }
            }
        }
    }

    /// <summary>
    /// Defers completion by two seconds; if the correct lamp reports completion again while that
    /// timer runs, StartTimer throws ArgumentException.
    /// </summary>
    public void CompletedHandler(object sender, System.EventArgs e)
    {
        // Target action is placed after the timer is done
        StartTimer(completedAction: () =>
        {
            SetCompleted();
            EventHelper.RaiseEvent(this, OnPuzzleComplete, EventArgs.Empty);
        });
    }

    private void StartTimer(Action completedAction, int seconds = 2)
    {
        if (timerStarted)
        {
            throw new ArgumentException("Timer is already running");
        }

        cachedTimerAction = completedAction;
        timeRemaining = seconds;
        timerStarted = true;
    }

    /// <summary>
    /// Nothing in this class calls these two methods; they are public so other objects can raise
    /// the nail events with this puzzle as sender.
    /// </summary>
    public void ThrowActivateNailEvent()
    {
        EventHelper.RaiseEvent(this, OnActivateNail, EventArgs.Empty);
    }

    public void ThrowNailCorrectEvent()
    {
        EventHelper.RaiseEvent(this, OnNailCorrect, EventArgs.Empty);
    }

    #endregion
}
