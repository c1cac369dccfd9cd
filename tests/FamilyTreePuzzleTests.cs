/*
 * Builds family-tree light puzzles out of disks and one light behaviour, using the helpers below
 * to fill the serialized fields the behaviours read. Each disk holds a list of light settings (a
 * colour, a target, or both) that a press steps through. The light holds the beams, one material
 * per colour, the correct target and the solution flags. The tests press the puzzle inputs and
 * then read which target beam is active, its material name and whether the puzzle completed. The
 * last test switches a trigger key that gates the light.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Coloured disks are set so that the mixed beam hits the right target; a press is judged once the disks it turns with have stepped.</summary>
public class FamilyTreePuzzleTests : PuzzleLevel
{
    static FamilyTreePuzzleDisk Disk(string name, params FamilyTreePuzzleDisk.LightSetting[] settings)
    {
        // The disk gets a renderer with a base material as its only selection renderer, and an
        // empty list of linked disks, so by default a press turns no other disk.
        FamilyTreePuzzleDisk disk = Part<FamilyTreePuzzleDisk>(name);
        MeshRenderer renderer = disk.gameObject.AddComponent<MeshRenderer>();
        renderer.material = Mat("Disk");
        Serialized(disk, "_selectionRenderers", new Renderer[] { renderer });
        Serialized(disk, "_selectedMaterial", Mat("Selected"));
        Serialized(disk, "_lightModifierSettings", settings);
        Serialized(disk, "_connectedDisksToRotation", new FamilyTreePuzzleDisk[0]);
        return disk;
    }

    /// <summary>The beam over the puzzle's disks; the solution is the given colours on the right target.</summary>
    static void Light(FamilyTreePuzzleBehaviour puzzle, FamilyTreePuzzleDisk[] disks, Transform[] beams, Transform right, params string[] solution)
    {
        // The condition and inner-beam lists are set empty rather than left unset; the third test
        // replaces the conditions afterwards.
        FamilyTreePuzzleLightBehaviour light = Part<FamilyTreePuzzleLightBehaviour>("Light");
        Serialized(light, "_lightEnabledConditions", new Condition[0]);
        Serialized(light, "_innerLightBeams", new Transform[0]);
        Serialized(light, "_lightBeams", beams);
        // Each material is named after its field, so a test can match a beam's colour with
        // StartsWith on the material name. Unity appends text to the name of an instanced
        // material, which is why an exact match would not work.
        foreach (string colourName in new[] { "_redMat", "_blueMat", "_greenMat", "_yellowMat", "_magentaMat" }) Serialized(light, colourName, Mat(colourName));
        Serialized(light, "_disks", disks);
        Serialized(light, "_correctTarget", right);
        // Each colour name sets a field such as _solutionRedEnabled; passing "Blue" and "Yellow"
        // sets both the blue and the yellow flag.
        foreach (string colour in solution) Serialized(light, "_solution" + colour + "Enabled", true);
        // The puzzle and its light are given the same disk array, so the disks the puzzle steps
        // are the disks the light reads.
        Serialized(puzzle, "_disks", disks);
        Serialized(puzzle, "_light", light);
    }

    static FamilyTreePuzzleDisk.LightSetting Colour(FamilyTreePuzzleDisk.LightColorModifier colour)
    {
        // Only the colour is set, so the setting's target modifier stays null.
        return new FamilyTreePuzzleDisk.LightSetting { colorModifier = colour };
    }

    [Fact]
    public void TheRedBeamIsTurnedOntoTheRightTarget()
    {
        // These locals are assigned inside the scene-building lambda and are read once Enter has
        // run.
        Transform wrong = null, right = null;
        FamilyTreePuzzleBehaviour puzzle = Enter(() => PuzzleHost<FamilyTreePuzzleBehaviour>("PUZZLE_FAMILY_TREE", p =>
        {
            wrong = Part<MeshRenderer>("TargetWrong").transform;
            right = Part<MeshRenderer>("TargetRight").transform;
            // Setting 0 leaves the beam uncoloured and setting 1 makes it red; the aim disk's
            // settings point the beam at the wrong target and then at the right one.
            FamilyTreePuzzleDisk colour = Disk("Colour",
                new FamilyTreePuzzleDisk.LightSetting { colorModifier = FamilyTreePuzzleDisk.LightColorModifier.None },
                new FamilyTreePuzzleDisk.LightSetting { colorModifier = FamilyTreePuzzleDisk.LightColorModifier.Red });
            FamilyTreePuzzleDisk aim = Disk("Aim",
                new FamilyTreePuzzleDisk.LightSetting { targetModifier = wrong },
                new FamilyTreePuzzleDisk.LightSetting { targetModifier = right });
            Light(p, new[] { colour, aim }, new[] { wrong, right }, right, "Red");
        }));

        // The assertions expect this first interact to step the colour disk to red while the aim
        // disk still points at the wrong target, so a red beam on the wrong target is not a
        // solution.
        Press(5, "PuzzleInteract");
        Assert.True(wrong.gameObject.activeSelf);
        Assert.StartsWith("_redMat", wrong.GetComponent<Renderer>().material.name);
        Assert.False(puzzle.Puzzle.IsCompleted);

        // Down moves the selection to the aim disk and the interact steps it to the right target,
        // which hides the wrong beam and completes the puzzle.
        Press(5, "PuzzleDown", "PuzzleInteract");
        Assert.False(wrong.gameObject.activeSelf);
        Assert.True(right.gameObject.activeSelf);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void APressWhoseInBetweenBeamIsTheSolutionLeavesThePuzzleOpen()
    {
        Transform right = null;
        FamilyTreePuzzleBehaviour puzzle = Enter(() => PuzzleHost<FamilyTreePuzzleBehaviour>("PUZZLE_FAMILY_TREE", p =>
        {
            right = Part<MeshRenderer>("TargetRight").transform;
            // Blue goes from no colour to blue, and yellow goes from yellow to no colour.
            FamilyTreePuzzleDisk blue = Disk("Blue", Colour(FamilyTreePuzzleDisk.LightColorModifier.None), Colour(FamilyTreePuzzleDisk.LightColorModifier.Blue));
            FamilyTreePuzzleDisk yellow = Disk("Yellow", Colour(FamilyTreePuzzleDisk.LightColorModifier.Yellow), Colour(FamilyTreePuzzleDisk.LightColorModifier.None));
            // Linking yellow to blue makes a press on blue step both disks. The beam is yellow
            // before the press, blue plus yellow (the solution) in between, and blue alone once
            // both disks have stepped.
            Serialized(blue, "_connectedDisksToRotation", new[] { yellow });
            FamilyTreePuzzleDisk aim = Disk("Aim", new FamilyTreePuzzleDisk.LightSetting { targetModifier = right });
            Light(p, new[] { blue, yellow, aim }, new[] { right }, right, "Blue", "Yellow");
        }));

        Press(5, "PuzzleInteract");
        // Only the final blue beam is judged, so the in-between blue plus yellow beam does not
        // count as solving the puzzle.
        Assert.StartsWith("_blueMat", right.GetComponent<Renderer>().material.name);
        Assert.False(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void TheBeamShowsAgainWhenTheLightIsSwitchedBackOn()
    {
        Transform wrong = null;
        Enter(() => PuzzleHost<FamilyTreePuzzleBehaviour>("PUZZLE_FAMILY_TREE", p =>
        {
            wrong = Part<MeshRenderer>("TargetWrong").transform;
            FamilyTreePuzzleDisk aim = Disk("Aim", new FamilyTreePuzzleDisk.LightSetting { targetModifier = wrong });
            Light(p, new[] { aim }, new[] { wrong }, Part<MeshRenderer>("TargetRight").transform, "Red");
            // This condition reads the TREE_LIT key and replaces the empty condition list that
            // Light set on the light.
            TriggerKeyValueCondition lit = Part<TriggerKeyValueCondition>("Lit");
            Serialized(lit, "_triggerKey", "TREE_LIT");
            Serialized(Object.FindObjectOfType<FamilyTreePuzzleLightBehaviour>(), "_lightEnabledConditions", new Condition[] { lit });
        }));

        // The beam is shown, hidden when the key is cleared, and then expected to reappear when
        // the key is set again.
        Game.GameState.TriggerSystem.SetKey("TREE_LIT", true);
        Host.Step();
        Assert.True(wrong.gameObject.activeSelf);
        Game.GameState.TriggerSystem.SetKey("TREE_LIT", false);
        Host.Step();
        Assert.False(wrong.gameObject.activeSelf);
        Game.GameState.TriggerSystem.SetKey("TREE_LIT", true);
        Host.Step();
        Assert.True(wrong.gameObject.activeSelf);
        Assert.Empty(UnexpectedErrors());
    }
}
