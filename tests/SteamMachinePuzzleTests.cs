/*
 * Builds a steam machine with a gauge, valves worth 10 and 20 and a target of 35, then enters,
 * leaves and re-enters it through input. Each valve adds its value to the shared meter, and the
 * meter counts from 25 on each entry. An overshoot exits the puzzle unsolved, while an exact hit
 * solves it and also exits.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Each valve adds its value to the gauge; a gauge pushed past its border throws the player out, one that reads the target solves the machine.</summary>
public class SteamMachinePuzzleTests : PuzzleLevel
{
    [Fact]
    public void TheValvesBringTheGaugeToTheTargetAndAnOvershootFails()
    {
        SteamMachineMeter meter = null;
        SteamMachinePuzzleBehaviour puzzle = Enter(() => PuzzleHost<SteamMachinePuzzleBehaviour>("PUZZLE_STEAM", p =>
        {
            meter = Part<SteamMachineMeter>("Gauge");
            p.steamMachineMeter = meter;
            p.solutionMeter = new GameObject("SolutionNeedle").transform;
            p.solution = 35;
            p.Buttons = new List<SteamMachineBtList>();
            foreach (int value in new[] { 10, 20 })
            {
                SteamMachineButton valve = Part<MeshRenderer>("Valve" + value).gameObject.AddComponent<SteamMachineButton>();
                valve.buttonValue = value;
                valve.steamMachineMeter = meter;
                valve.daButton = valve.gameObject.AddComponent<SteamMachineColorChanger>();
                valve.daButton.StandardMat = Mat("Standard");
                valve.daButton.HighlightMat = Mat("Highlight");
                // Each valve's label shows its value with a plus sign, so the second valve reads
                // "+20".
                valve.text = Part<UnityEngine.UI.Text>("Label", valve.transform);
                p.Buttons.Add(valve);
            }
        }));
        int exits = 0;
        puzzle.Puzzle.OnExitedPuzzle += (sender, e) => exits++;
        Assert.Equal("+20", ((SteamMachineButton)puzzle.Buttons[1]).text.text);

        // Left and entered again, the machine starts from its start value.
        Press(40, "ExitPuzzle", "Interact");
        // One counted exit, with the same puzzle active again, shows the press pair left the
        // puzzle and then re-entered it.
        Assert.Equal(1, exits);
        Assert.Same(puzzle.Puzzle, Game.GameState.PuzzleSystem.ActivePuzzle);

        // Right selects the +20 valve. Pressing it takes the gauge from 25 to 45, past the target
        // 35, which throws the player out without completing the puzzle.
        Press(40, "PuzzleRight");
        Press(60, "PuzzleInteract");
        Assert.Equal(45, meter.MeterValue);
        Assert.Equal(2, exits);
        Assert.Null(Game.GameState.PuzzleSystem.ActivePuzzle);
        Assert.False(puzzle.Puzzle.IsCompleted);

        Press(40, "Interact");
        // Interact re-enters with the gauge back at 25 and the first valve selected. One press of
        // +10 then gives exactly 35 and solves the machine.
        Assert.Equal(25, meter.MeterValue);
        Press(40, "PuzzleInteract");
        Assert.Equal(35, meter.MeterValue);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Equal(3, exits);
        Assert.Empty(UnexpectedErrors());
    }
}
