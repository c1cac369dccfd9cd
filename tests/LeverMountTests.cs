/*
 * Tests mount interactables built with HeroTest's Mount, each holding
 * SetBoolTriggerCommandBehaviours whose trigger keys show, through the TriggerSystem, when each
 * command has run. After Interact, the tests step the hero through the mount and action states
 * with Animate and check the keys at points in the clip.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A lever mounts the hero at its spot, and the lever animation runs the lever's commands as it starts and its triggered commands as it pulls; a high pickup mount runs its triggered commands as its pickup plays.</summary>
public class LeverMountTests : HeroTest
{
    [Fact]
    public void ALeverMountPlaysItsAnimationAndRunsItsCommands()
    {
        AddToLevel(() =>
        {
            GameObject lever = new GameObject("Lever");
            lever.transform.position = new Vector3(1f, 1f, 1f);
            GameObject spot = new GameObject("LeverSpot");
            spot.transform.position = new Vector3(0.5f, 0f, 0.5f);
            // The spot is turned 90° about y; once mounted, the hero is expected to stand exactly
            // at this position and face this way.
            spot.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            SetBoolTriggerCommandBehaviour grab = lever.AddComponent<SetBoolTriggerCommandBehaviour>();
            Serialized(grab, "_triggerKey", "LEVER_GRABBED");
            SetBoolTriggerCommandBehaviour open = lever.AddComponent<SetBoolTriggerCommandBehaviour>();
            Serialized(open, "_triggerKey", "GATE_OPEN");
            // grab goes in the command list and open is passed on its own, so the two keys show
            // which runs as the lever starts and which runs later in the pull.
            Mount(lever, spot, InteractableAnimationTriggerBehaviour.MountAnimationType.Lever, new List<CommandBehaviour> { grab }, open);
        });
        GameState game = StartNewGame();
        Host.Step(30);

        Host.Press("Interact");
        Host.Step();
        Animate("Base Layer.MountToPoint.360Mount.MOUNT_0_LF");
        Assert.True(game.MainCharacterMotionSystem.MountMotionState.IsActive);
        // Early in the pull, at 0.1, only the grab key may be set; at 0.5 the gate key must
        // follow.
        Animate("Base Layer.PullLever.PullLever", 0.1f);
        Assert.Equal(new Vector3(0.5f, 0f, 0.5f), Hero.transform.position);
        Assert.Equal(90f, Hero.transform.eulerAngles.y, 1);
        Assert.True(game.TriggerSystem.IsKeySet("LEVER_GRABBED"));
        Assert.False(game.TriggerSystem.IsKeySet("GATE_OPEN"));

        Animate("Base Layer.PullLever.PullLever", 0.5f);
        Assert.True(game.TriggerSystem.IsKeySet("GATE_OPEN"));
        Animate("Base Layer.BasedSM.Idle");
        // Back in idle, no view is left interacting, so the mount has ended.
        Assert.Null(game.InteractableController.InteractingView);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void AHighPickupMountRunsItsTriggeredCommandsAsThePickupPlays()
    {
        AddToLevel(() =>
        {
            GameObject shelf = new GameObject("Shelf");
            shelf.transform.position = new Vector3(1f, 2f, 1f);
            GameObject spot = new GameObject("ShelfSpot");
            spot.transform.position = new Vector3(0.5f, 0f, 0.5f);
            SetBoolTriggerCommandBehaviour take = shelf.AddComponent<SetBoolTriggerCommandBehaviour>();
            Serialized(take, "_triggerKey", "IDOL_TAKEN");
            // The command list is empty, so IDOL_TAKEN can only come from the triggered command.
            Mount(shelf, spot, InteractableAnimationTriggerBehaviour.MountAnimationType.PickupHigh, new List<CommandBehaviour>(), take);
        });
        GameState game = StartNewGame();
        Host.Step(30);

        Host.Press("Interact");
        Host.Step();
        Animate("Base Layer.MountToPoint.360Mount.MOUNT_0_LF");
        Animate("Base Layer.PickUp.PickupHigh", 0.5f);
        Assert.True(game.TriggerSystem.IsKeySet("IDOL_TAKEN"));
    }
}
