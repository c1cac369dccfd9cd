/*
 * Builds a film projector puzzle with two fuses linked as left and right neighbours, one answer
 * list over both fuses, a lamp and a screen renderer. Interact presses cycle the selected fuse's
 * state and right moves the selection. After each press the test checks the fuse objects, the lamp
 * and completion. The answer list needs fuse 0 at Outer and fuse 1 at Middle.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Fuses are cycled until every answer list is solved; its lamp lights and the projector screen turns on.</summary>
public class FilmprojectorPuzzleTests : PuzzleLevel
{
    [Fact]
    public void TheFusesAreSetToTheAnswers()
    {
        List<FilmprojectorFuse> fuses = new List<FilmprojectorFuse>();
        GameObject lamp = null;
        Renderer screen = null;
        FilmprojectorPuzzleBehaviour puzzle = Enter(() => PuzzleHost<FilmprojectorPuzzleBehaviour>("PUZZLE_PROJECTOR", p =>
        {
            for (int i = 0; i < 2; i++)
            {
                FilmprojectorFuse fuse = Part<FilmprojectorFuse>("Fuse" + i);
                fuse.selectRing = new GameObject("Ring");
                fuse.Outer = new GameObject("Outer");
                fuse.Middle = new GameObject("Middle");
                fuse.Inner = new GameObject("Inner");
                fuse.Neutral = new GameObject("Neutral");
                fuses.Add(fuse);
            }
            // These links let a right press carry the selection from fuse 0 to fuse 1 and a left
            // press carry it back.
            fuses[0].rightArr = fuses[1];
            fuses[1].leftArr = fuses[0];
            lamp = new GameObject("Lamp");
            p.Fuses = fuses.ConvertAll(f => (FilmprojectorSelectable)f);
            p.Answerchecking = new List<AnswerList> { new AnswerList
            {
                // The answer list shares the puzzle's fuse list, so Answers[i] is the state wanted
                // for Fuses[i].
                Fuses = p.Fuses,
                Answers = new List<FilmprojectorFuse.FUSE_STATE> { FilmprojectorFuse.FUSE_STATE.Outer, FilmprojectorFuse.FUSE_STATE.Middle },
                Lamp = lamp
            } };
            p.projectorScreenRenderer = screen = Part<MeshRenderer>("Screen");
            p.projectorOnMaterial = Mat("ProjectorOn");
        }));

        // One interact sets fuse 0 to Outer, which matches its answer, and one interact on fuse 1
        // also gives Outer, which does not match Middle, so the lamp stays off.
        Press(5, "PuzzleInteract", "PuzzleRight", "PuzzleInteract");
        Assert.True(fuses[1].Outer.activeSelf);
        Assert.False(lamp.activeSelf);
        Assert.False(puzzle.Puzzle.IsCompleted);

        // A second interact moves fuse 1 on to Middle; with both answers met, the lamp lights, the
        // puzzle completes and the screen takes the on material.
        Press(5, "PuzzleInteract");
        Assert.True(fuses[1].Middle.activeSelf);
        Assert.True(lamp.activeSelf);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.StartsWith("ProjectorOn", screen.material.name);
        Assert.Empty(UnexpectedErrors());
    }
}
