/*
 * The test builds a level with one ladder that can be mounted only from its bottom. It presses
 * Interact, plays the mount states and climbs in step-up/idle cycles, then plays the top dismount
 * and checks that the ladder motion state switches off. Position, the ReachedTopParam flag and the
 * motion state are checked after each phase.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The hero mounts a ladder at its bottom, climbs it step by step with the climb clips' root motion until the controller is told it reached the top, and leaves it over the top.</summary>
public class LadderTests : HeroTest
{
    [Fact]
    public void ALadderIsMountedAndClimbed()
    {
        AddToLevel(() =>
        {
            Transform bottom = new GameObject("LadderBottom").transform;
            bottom.position = new Vector3(0f, 0f, 1.2f);
            InteractableLadderBehaviour ladder = new GameObject("Ladder").AddComponent<InteractableLadderBehaviour>();
            Serialized(ladder, "_ladderBottom", bottom);
            Serialized(ladder, "_conditions", new List<Condition>());
            Serialized(ladder, "_canMountFromTop", false);
        });
        GameState game = StartNewGame();
        Animator animator = Hero.GetComponent<Animator>();
        // The step-up state gets a root motion of 1.5 straight up, so any height the hero gains
        // while climbing comes from that clip.
        Host.RootMotion(animator.runtimeAnimatorController, "Base Layer.Ladders.StepUpStateName", new Vector3(0f, 1.5f, 0f));
        Host.Step(30);

        Host.Press("Interact");
        Host.Step();
        Animate("Base Layer.MountToPoint.360Mount.MOUNT_0_LF");
        Animate("Base Layer.Ladders.MountStateName");
        // The mount leaves the hero at z 0.7, which is 0.5 short of the ladder bottom at z 1.2 on
        // the approach side.
        Assert.True(Vector3.Distance(new Vector3(0f, 0f, 0.7f), Hero.transform.position) < 0.01f);
        Host.Step();
        Assert.True(game.MainCharacterMotionSystem.LadderMotionState.IsActive);

        // ReachedTopParam must stay false before each of the seven cycles and turn true only after
        // the seventh.
        for (int step = 0; step < 7; step++)
        {
            Assert.False(animator.GetBool("ReachedTopParam"));
            Animate("Base Layer.Ladders.StepUpStateName");
            Animate("Base Layer.Ladders.LadderIdle");
        }
        Assert.True(animator.GetBool("ReachedTopParam"));
        // After seven cycles the hero is at height 3.5, which is 0.5 per cycle on average, and z
        // is still 0.7, so climbing does not drift toward or away from the ladder.
        Assert.Equal(3.5f, Hero.transform.position.y, 1);
        Assert.Equal(0.7f, Hero.transform.position.z, 2);

        Animate("Base Layer.Ladders.LadderUpToPlatformRU");
        Animate("Base Layer.BasedSM.Idle");
        Assert.False(game.MainCharacterMotionSystem.LadderMotionState.IsActive);
        Assert.Empty(UnexpectedErrors());
    }
}
