/*
 * Builds a level with a pushable crate and a lift. The crate is wired through an AIMount, a
 * pushable mount and an interactable, and the lift's elevator behaviour watches that crate and
 * holds one trigger-setting command. After a new game starts, the test presses Interact to grab
 * the crate and moves it next to the lift. Over the following frames it checks that the hero lets
 * go, the crate becomes a child of the lift and LIFT_RAISED is set. It then clears the key and
 * raises the lift to see the crate carried along while the command does not run again.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using Dravotec.Common.Pushables;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A crate pushed onto the lift makes the hero let go, rides on the lift and runs the lift's commands once.</summary>
public class CrateLiftTests : GameStart
{
    [Fact]
    public void ACratePushedOntoTheLiftIsLetGoAndRidesIt()
    {
        // Filled inside the level-building lambda so the assertions after StartNewGame can reach
        // both transforms.
        Transform crate = null, lift = null;
        AddToLevel(() =>
        {
            crate = new GameObject("Crate").transform;
            crate.position = new Vector3(0f, 0f, 2f);
            Rigidbody body = crate.gameObject.AddComponent<Rigidbody>();
            RigidBodyPushableBehaviour pushable = crate.gameObject.AddComponent<RigidBodyPushableBehaviour>();
            Serialized(pushable, "_rigidbody", body);
            AIMount grip = Place<AIMount>("CrateGrip", m =>
            {
                Serialized(m, "_enterLocation", new GameObject("GripSpot").transform);
                Serialized(m, "_enterLookAt", crate);
                MountAnimations(m, "CrateDragging");
                // Empty command arrays give the grip nothing to run when the hero mounts or
                // dismounts.
                Serialized(m, "_onMountedCommands", new CommandBehaviour[0]);
                Serialized(m, "_onDismountedCommands", new CommandBehaviour[0]);
            });
            AVPushableMountBehaviour mount = Place<AVPushableMountBehaviour>("CrateMount", m => Serialized(m, "_aimount", grip));
            GameObject view = new GameObject("CrateHandle");
            view.transform.position = new Vector3(0f, 1f, 2f);
            GameObject spot = new GameObject("PushSpot");
            Place<InteractableMountPushableBehaviour>("PushCrate", i =>
            {
                Serialized(i, "_interactableViewTransform", view.transform);
                Serialized(i, "_interactionLocation", spot.transform);
                Serialized(i, "_pushable", pushable);
                Serialized(i, "_mount", mount);
                Serialized(i, "_conditions", new List<Condition>());
            });

            lift = new GameObject("Lift").transform;
            lift.position = new Vector3(0f, 0f, 6f);
            SetBoolTriggerCommandBehaviour raise = Place<SetBoolTriggerCommandBehaviour>("RaiseLift", c => Serialized(c, "_triggerKey", "LIFT_RAISED"));
            Place<LuzCratePuzzleElevatorBehaviour>("Elevator", e =>
            {
                Serialized(e, "_targetTransform", lift);
                Serialized(e, "_crate", crate);
                Serialized(e, "_cratePlacedCorrectly", new List<CommandBehaviour> { raise });
            });
        });
        GameState game = StartNewGame();
        Host.Step(30);
        IPushableController pushing = game.PushableControllerBehaviour.PushableController;

        Host.Press("Interact");
        Host.Step();
        Assert.True(pushing.IsMounted);

        // The crate is placed 0.2 short of the lift's z of 6. The hand-off is not immediate: after
        // 4 frames the hero still holds the crate and the key is unset, and after 10 more the
        // crate is released, parented to the lift and the key is set.
        crate.position = new Vector3(0f, 0f, 5.8f);
        Host.Step(4);
        Assert.True(pushing.IsMounted);
        Assert.False(game.TriggerSystem.IsKeySet("LIFT_RAISED"));
        Host.Step(10);
        Assert.False(pushing.IsMounted);
        Assert.Same(lift, crate.parent);
        Assert.True(game.TriggerSystem.IsKeySet("LIFT_RAISED"));

        // Clearing the key first lets the last check show that the command does not fire a second
        // time. Raising the lift by 3 carries the parented crate to y 3 while its z stays at 5.8.
        game.TriggerSystem.SetKey("LIFT_RAISED", false);
        lift.position = new Vector3(0f, 3f, 6f);
        Host.Step(10);
        Assert.Equal(new Vector3(0f, 3f, 5.8f), crate.position);
        Assert.False(game.TriggerSystem.IsKeySet("LIFT_RAISED"));
        Assert.Empty(UnexpectedErrors());
    }
}
