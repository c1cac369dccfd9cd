using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>J79: coloured disks are set so that the mixed beam hits the right target.</summary>
public class FamilyTreePuzzleTests : PuzzleLevel
{
    static FamilyTreePuzzleDisk Disk(string name, params FamilyTreePuzzleDisk.LightSetting[] settings)
    {
        FamilyTreePuzzleDisk disk = Part<FamilyTreePuzzleDisk>(name);
        MeshRenderer renderer = disk.gameObject.AddComponent<MeshRenderer>();
        renderer.material = Mat("Disk");
        Serialized(disk, "_selectionRenderers", new Renderer[] { renderer });
        Serialized(disk, "_selectedMaterial", Mat("Selected"));
        Serialized(disk, "_lightModifierSettings", settings);
        Serialized(disk, "_connectedDisksToRotation", new FamilyTreePuzzleDisk[0]);
        return disk;
    }

    [Fact]
    public void TheRedBeamIsTurnedOntoTheRightTarget()
    {
        Transform wrong = null, right = null;
        FamilyTreePuzzleBehaviour puzzle = Enter(() => PuzzleHost<FamilyTreePuzzleBehaviour>("PUZZLE_FAMILY_TREE", p =>
        {
            wrong = Part<MeshRenderer>("TargetWrong").transform;
            right = Part<MeshRenderer>("TargetRight").transform;
            FamilyTreePuzzleDisk colour = Disk("Colour",
                new FamilyTreePuzzleDisk.LightSetting { colorModifier = FamilyTreePuzzleDisk.LightColorModifier.None },
                new FamilyTreePuzzleDisk.LightSetting { colorModifier = FamilyTreePuzzleDisk.LightColorModifier.Red });
            FamilyTreePuzzleDisk aim = Disk("Aim",
                new FamilyTreePuzzleDisk.LightSetting { targetModifier = wrong },
                new FamilyTreePuzzleDisk.LightSetting { targetModifier = right });
            FamilyTreePuzzleLightBehaviour light = Part<FamilyTreePuzzleLightBehaviour>("Light");
            Serialized(light, "_lightEnabledConditions", new Condition[0]);
            Serialized(light, "_innerLightBeams", new Transform[0]);
            Serialized(light, "_lightBeams", new[] { wrong, right });
            foreach (string colourName in new[] { "_redMat", "_blueMat", "_greenMat", "_yellowMat", "_magentaMat" }) Serialized(light, colourName, Mat(colourName));
            Serialized(light, "_disks", new[] { colour, aim });
            Serialized(light, "_correctTarget", right);
            Serialized(light, "_solutionRedEnabled", true);
            Serialized(p, "_disks", new[] { colour, aim });
            Serialized(p, "_light", light);
        }));

        Press(5, "PuzzleInteract");
        Assert.True(wrong.gameObject.activeSelf);
        Assert.StartsWith("_redMat", wrong.GetComponent<Renderer>().material.name);
        Assert.False(puzzle.Puzzle.IsCompleted);

        Press(5, "PuzzleDown", "PuzzleInteract");
        Assert.False(wrong.gameObject.activeSelf);
        Assert.True(right.gameObject.activeSelf);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }
}
