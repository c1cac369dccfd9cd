/*
 * Builds a zipline from two end transforms and checks that the hero attaches to it, slides and is
 * released at its end. The Zipline helper creates the start and end objects, wires them into the
 * behaviour's private fields and gives it an empty condition list.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The hero attaches to a zipline at the point of the line nearest to it, slides down the slope and is left at the line's end.</summary>
public class ZiplineTests : GameStart
{
    /// <summary>A zipline from one point to the other, as a level holds it.</summary>
    internal static InteractableAttachZiplineBehaviour Zipline(Vector3 from, Vector3 to)
    {
        GameObject start = new GameObject("ZiplineStart");
        start.transform.position = from;
        GameObject end = new GameObject("ZiplineEnd");
        end.transform.position = to;
        InteractableAttachZiplineBehaviour zipline = new GameObject("Zipline").AddComponent<InteractableAttachZiplineBehaviour>();
        Serialized(zipline, "_ziplineStart", start.transform);
        Serialized(zipline, "_ziplineEnd", end.transform);
        // An empty condition array gives the zipline no conditions to check.
        Serialized(zipline, "_conditions", new Condition[0]);
        return zipline;
    }

    [Fact]
    public void TheHeroAttachesAnywhereOnTheLineSlidesDownAndLeavesItAtTheEnd()
    {
        AddToLevel(() =>
        {
            // The line drops from y 3 to y 0.5 over 20 units of z, so sliding runs toward the end.
            InteractableAttachZiplineBehaviour zipline = Zipline(new Vector3(0f, 3f, 0f), new Vector3(0f, 0.5f, 20f));
            Serialized(zipline, "_ziplineStartTension", 2f);
            Serialized(zipline, "_ziplineEndTension", 2f);
        });
        GameState game = StartNewGame();
        Host.Step(30);
        // At z 4 on a straight 20-unit line the nearest point would be at fraction 4 / 20 = 0.2;
        // the asserted range of 0.15 to 0.3 allows for the line's tension.
        Hero.transform.position = new Vector3(0f, 0f, 4f);
        Host.Step(5);

        Host.Press("Interact");
        Host.Step();
        Assert.True(game.ZiplineBehaviour.ZiplineController.IsOnZipline);
        float attachedAt = game.ZiplineBehaviour.ZiplineController.AvatarZiplineFraction;
        Assert.InRange(attachedAt, 0.15f, 0.3f);
        Host.Step(10);
        Assert.True(game.MainCharacterMotionSystem.ZiplineMotionState.IsActive);
        Host.Step(30);
        // The fraction grows past the attach point as the hero slides toward the lower end.
        Assert.True(game.ZiplineBehaviour.ZiplineController.AvatarZiplineFraction > attachedAt);
        Assert.True(Hero.transform.position.z > 5f);

        RunUntil(() => !game.ZiplineBehaviour.ZiplineController.IsOnZipline);
        // Precision 0 accepts any z that rounds to the end at 20.
        Assert.Equal(20f, Hero.transform.position.z, 0);
        Host.Step(30);
        Assert.False(game.MainCharacterMotionSystem.ZiplineMotionState.IsActive);
        Assert.Empty(UnexpectedErrors());
    }
}
