/*
 * Builds two side panels and a FamilyTreeSideBehaviour that watches both and holds a command that
 * sets SIDES_SOLVED. Each panel is a puzzle host with two options, one marker renderer per option
 * and a correct index. The test leaves the left panel wrong, solves the right panel, then returns
 * to the left one. The key is expected only after both panels are right.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>An option is picked on each side panel; once every panel shows its right option, the commands run.</summary>
public class FamilyTreeSidePuzzleTests : PuzzleLevel
{
    static FamilyTreeSidePuzzleBehaviour Panel(string id, int correctIndex, Vector3 standAt)
    {
        // Each host is placed at standAt, which is where EnterAndPick moves the hero to interact
        // with it.
        return PuzzleHost<FamilyTreeSidePuzzleBehaviour>(id, p =>
        {
            FamilyTreeSidePuzzleOption[] options = new FamilyTreeSidePuzzleOption[2];
            Renderer[] renderers = new Renderer[2];
            for (int i = 0; i < 2; i++)
            {
                options[i] = Part<FamilyTreeSidePuzzleOption>("Option" + i);
                Serialized(options[i], "_text", options[i].gameObject.AddComponent<Text>());
                renderers[i] = Part<MeshRenderer>("Mark" + i);
                // Both markers start with the Incorrect material; the panel's _correctMat is the
                // material to show the right option.
                renderers[i].material = Mat("Incorrect");
            }
            Serialized(p, "_options", options);
            Serialized(p, "_correctIndex", correctIndex);
            Serialized(p, "_renderers", renderers);
            Serialized(p, "_correctMat", Mat("Correct"));
        }, standAt);
    }

    /// <summary>
    /// Moves the hero to a panel, steps so the interaction can register, enters the puzzle with
    /// Interact, makes the picks, and then steps 70 frames so the puzzle has closed before the next
    /// assertion.
    /// </summary>
    void EnterAndPick(Vector3 standAt, params string[] presses)
    {
        Hero.transform.position = standAt;
        Host.Step(10);
        Press(5, "Interact");
        Press(5, presses);
        Host.Step(70);
    }

    [Fact]
    public void TheCommandsRunOnceEveryPanelIsRight()
    {
        FamilyTreeSidePuzzleBehaviour left = null, right = null;
        Vector3 leftStand = Vector3.zero, rightStand = new Vector3(10f, 0f, 0f);
        Enter(() =>
        {
            // The left panel's correct option is 1 and the right panel's is 0, so each panel needs
            // a different pick.
            left = Panel("PUZZLE_SIDE_LEFT", 1, leftStand);
            right = Panel("PUZZLE_SIDE_RIGHT", 0, rightStand);
            FamilyTreeSideBehaviour sides = Part<FamilyTreeSideBehaviour>("Sides");
            SetBoolTriggerCommandBehaviour solved = Part<SetBoolTriggerCommandBehaviour>("Solved");
            Serialized(solved, "_triggerKey", "SIDES_SOLVED");
            Serialized(sides, "_puzzles", new[] { left, right });
            Serialized(sides, "_allPuzzlesCompletedCommands", new CommandBehaviour[] { solved });
            return left;
        });
        // Interact at once picks the option that is first selected. On the left that is wrong, yet
        // the puzzle is expected to close and leave no active puzzle.
        Press(5, "PuzzleInteract");
        Host.Step(70);
        Assert.Null(Game.GameState.PuzzleSystem.ActivePuzzle);
        Assert.False(left.IsCorrect);

        EnterAndPick(rightStand, "PuzzleInteract");
        Assert.True(right.IsCorrect);
        // The right panel is correct after a plain interact, but the key stays unset while the
        // left panel is still wrong.
        Assert.False(Game.GameState.TriggerSystem.IsKeySet("SIDES_SOLVED"));

        // Down moves the selection to option 1, the left panel's correct option, and the last
        // panel being right triggers the commands.
        EnterAndPick(leftStand, "PuzzleDown", "PuzzleInteract");
        Assert.True(left.IsCorrect);
        Assert.True(Game.GameState.TriggerSystem.IsKeySet("SIDES_SOLVED"));
        Assert.Empty(UnexpectedErrors());
    }
}
