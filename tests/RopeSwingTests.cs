/*
 * Tests rope swinging from whip targets. SwingOnBranches builds
 * InteractableRopeSwingWhipTargetBehaviours, lifts the hero under the first, throws the whip,
 * raises the throw animation's ThrowEvent by hand and waits for the tether. The first test then
 * steers, releases and checks the carried momentum and the whip's return; the second throws again
 * from the rope and checks that the swing loop sound stops.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Thrown in a jump at a rope-swing target, at the throw animation's event, the whip reaches it and ties the hero to it; the hero swings under it, steered by the move axis, keeps the swing's momentum on release, and the whip comes back.</summary>
public class RopeSwingTests : HeroTest
{
    [Fact]
    public void TheWhipTiesTheHeroToARopeSwingTargetAndTheReleaseKeepsTheSwingsMomentum()
    {
        GameState game = SwingOnBranches(new Vector3(0f, 12f, 5f));
        Assert.True(game.MainCharacterMotionSystem.RopeSwingMotionState.IsActive);
        // The hero left from (0, 8, 0), about 6.4 m from the target, so the rope length is
        // expected between 6 and 8.01 m.
        Assert.InRange(Vector3.Distance(Hero.transform.position, new Vector3(0f, 12f, 5f)), 6f, 8.01f);

        Host.SetAxis("MovementX", 1f);
        Host.Step(15);
        Host.SetAxis("MovementX", 0f);
        Assert.True(Hero.transform.position.x > 0.05f);

        Vector3 swing = game.RopeSwingBehaviour.RopeSwingController.Avatar.Velocity;
        // Only horizontal momentum is compared, so the vertical part is dropped.
        swing.y = 0f;
        Assert.True(swing.z > 8f);
        Vector3 before = Hero.transform.position;
        Host.Press("ReleaseRopeSwing");
        Host.Step(4);
        Assert.False(game.RopeSwingBehaviour.RopeSwingController.IsAttachedToTetherPoint);
        Assert.False(game.MainCharacterMotionSystem.RopeSwingMotionState.IsActive);
        Vector3 moved = Hero.transform.position - before;
        moved.y = 0f;
        // Over 4 frames the hero must cover more than 3 frames' worth of the swing speed along its
        // direction, so most of the momentum survives the release.
        Assert.True(Vector3.Dot(moved, swing.normalized) > swing.magnitude * 3f * Host.FrameTime);
        RunUntil(() => game.WhipBehaviour.WhipController.IsReturned);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void AWhipThrownFromTheRopeStopsTheSwingLoop()
    {
        GameState game = SwingOnBranches(new Vector3(0f, 12f, 5f), new Vector3(0f, 12f, 14f));
        AudioSource loop = Sound("SwingLoop");
        loop.loop = true;
        Serialized(Hero.GetComponent<AVRopeSwingBehaviour>(), "_audioSourceSwingLoop", loop);
        Host.Step();
        Assert.True(loop.isPlaying);

        Host.Press("ThrowWhip");
        Host.Step();
        Animate("Base Layer.GrappleHookSM.ThrowStart");
        // The throw leaves only when this animation event arrives, so it is sent by hand.
        Hero.SendMessage("ThrowEvent");
        Host.Step();
        Assert.False(game.RopeSwingBehaviour.RopeSwingController.IsAttachedToTetherPoint);
        Assert.False(loop.isPlaying);
    }

    /// <summary>Rope-swing targets at the given points; the hero, jumping under the first, throws the whip at it and swings from it.</summary>
    GameState SwingOnBranches(params Vector3[] points)
    {
        AddToLevel(() =>
        {
            foreach (Vector3 point in points)
            {
                GameObject branch = new GameObject("Branch");
                branch.transform.position = point;
                InteractableRopeSwingWhipTargetBehaviour target = branch.AddComponent<InteractableRopeSwingWhipTargetBehaviour>();
                Serialized(target, "_conditions", new List<Condition>());
                Serialized(target, "_attachCommands", new List<CommandBehaviour>());
            }
        });
        GameState game = StartNewGame();
        Host.Step(30);
        // 4 m below the first target's height and 5 m short of it along z.
        Hero.transform.position = new Vector3(0f, 8f, 0f);
        Host.Step();
        Assert.True(game.WhipBehaviour.WhipController.IsReturned);

        Host.Press("ThrowWhip");
        Host.Step();
        Animate("Base Layer.GrappleHookSM.ThrowStart");
        Assert.True(game.MainCharacterMotionSystem.GrappleMotionState.IsActive);
        // The whip is still held after ThrowStart; only ThrowEvent sends it out.
        Assert.True(game.WhipBehaviour.WhipController.IsReturned);
        Hero.SendMessage("ThrowEvent");
        Host.Step();
        Assert.False(game.WhipBehaviour.WhipController.IsReturned);
        RunUntil(() => game.RopeSwingBehaviour.RopeSwingController.IsAttachedToTetherPoint);
        Assert.Equal(points[0], game.RopeSwingBehaviour.RopeSwingController.TetherPoint.Position);
        // A few more frames let the swing take over, which the callers check next.
        Host.Step(4);
        return game;
    }
}
