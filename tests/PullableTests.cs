/*
 * Builds levers in code, wiring each one's pull animation, completion command and whip target
 * through serialized fields, then drives the hero through throw, catch and two pull presses. Pull
 * holds the shared sequence and RunUntilPulling bounds the wait for the catch. Both levers go
 * through identical steps, so the second pull shows whether the controller was left ready after
 * the first.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The whip catches a pullable lever, the pull presses pull it to its end, its condition passes and its commands run; once the pull is over, the pull input is no longer blocked, and a second lever is pulled the same way.</summary>
public class PullableTests : HeroTest
{
    static PullableBehaviour Lever(string id, Vector3 position)
    {
        GameObject lever = new GameObject(id);
        lever.transform.position = position;
        // Rotating by the reverse of its position turns the lever's forward axis toward the world
        // origin.
        lever.transform.rotation = Quaternion.LookRotation(-position);
        SetBoolTriggerCommandBehaviour pulled = lever.AddComponent<SetBoolTriggerCommandBehaviour>();
        Serialized(pulled, "_triggerKey", id + "_PULLED");
        AnimationPullableBehaviour pullable = lever.AddComponent<AnimationPullableBehaviour>();
        Serialized(pullable, "_animator", lever.AddComponent<Animator>());
        Serialized(pullable, "_animatorStateFullPath", "Base Layer.Pull");
        // At 0.6 per pull, one press brings progress to 0.6, which Pull checks to one decimal
        // place, and a second press completes the lever.
        Serialized(pullable, "_incrementPerPull", 0.6f);
        Serialized(pullable, "_uniquePullableID", id);
        // On completion the bool trigger command runs and sets the key id + "_PULLED", for example
        // LEVER_A_PULLED, which the test then checks.
        Serialized(pullable, "_pullCompletedCommands", new List<CommandBehaviour> { pulled });
        InteractablePullableWhipTargetBehaviour target = lever.AddComponent<InteractablePullableWhipTargetBehaviour>();
        Serialized(target, "_pullable", pullable);
        Serialized(target, "_maxInteractionRange", 10f);
        Serialized(target, "_conditions", new List<Condition>());
        return pullable;
    }

    static void Pull(GameState game, PullableBehaviour lever)
    {
        Host.Press("ThrowWhip");
        Host.Step();
        Animate("Base Layer.GrappleHookSM.ThrowStart");
        // SendMessage calls ThrowEvent on every component of the hero that has a method of that
        // name.
        Hero.SendMessage("ThrowEvent");
        RunUntilPulling(game);
        Assert.IsType<RopePullCharacterMotionState>(game.MainCharacterMotionSystem.CharacterMotionSystem.ActiveState);
        Assert.Same(lever.Pullable, game.PullableController.Pullable);
        Animate("Base Layer.GrappleHookSM.Pull");
        Assert.False(game.PullableController.IsPullInputBlocked);
        Host.Press("GrapplePullObject");
        Host.Step(2);
        Assert.Equal(0.6f, lever.Pullable.PullProgress, 1);
        Host.Press("GrapplePullObject");
        Host.Step(30);
        Assert.True(lever.Pullable.IsCompleted);
        Assert.False(game.PullableController.IsPulling);
        Animate("Base Layer.BasedSM.Idle");
        Assert.IsNotType<RopePullCharacterMotionState>(game.MainCharacterMotionSystem.CharacterMotionSystem.ActiveState);
    }

    static void RunUntilPulling(GameState game)
    {
        // The frame counter makes the loop fail after 120 frames instead of looping forever; the
        // extra step after IsPulling means the following asserts see the frame after the pull
        // began.
        for (int frame = 0; !game.PullableController.IsPulling; frame++)
        {
            Assert.True(frame < 120, "the whip never caught the lever");
            Host.Step();
        }
        Host.Step();
    }

    [Fact]
    public void APulledLeverPassesItsConditionAndASecondPullIsNotBlocked()
    {
        PullableBehaviour first = null, second = null;
        PullablePulledConditionBehaviour firstPulled = null;
        AddToLevel(() =>
        {
            first = Lever("LEVER_A", new Vector3(0f, 1.5f, 5f));
            firstPulled = new GameObject("LeverAPulled").AddComponent<PullablePulledConditionBehaviour>();
            Serialized(firstPulled, "_pullable", first);
        });
        GameState game = StartNewGame();
        Host.Step(30);
        Assert.False(firstPulled.Passes);

        Pull(game, first);
        Assert.True(firstPulled.Passes);
        Assert.True(game.TriggerSystem.IsKeySet("LEVER_A_PULLED"));
        Assert.False(game.PullableController.IsPullInputBlocked);
        // Waiting for the whip to return before building the second lever makes the second throw
        // start from the same state as the first.
        RunUntil(() => game.WhipBehaviour.WhipController.IsReturned);

        // Host.Build adds LEVER_B during play, one unit to the side of the first; five frames pass
        // before it is thrown at.
        Host.Build(() => second = Lever("LEVER_B", new Vector3(1f, 1.5f, 5f)));
        Host.Step(5);
        Pull(game, second);
        Assert.True(game.TriggerSystem.IsKeySet("LEVER_B_PULLED"));
        Assert.Empty(UnexpectedErrors());
    }
}
