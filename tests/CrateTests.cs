/*
 * Builds a crate that carries its own rigidbody, pushable, grip point, AIMount, pushable mount and
 * interactable. The test ties one unit of forward root motion to the crate blend state. It drives
 * the grab through the mount animations and an AnimationDone message, then pushes with MovementZ
 * and checks that the crate moved about one unit in z with no drift in x. The hero must stay at
 * the grip's offset from the crate. A dismount press releases the crate, after which it stays put.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using Dravotec.Common.Pushables;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The hero grabs a crate, the push input (relative to the camera) drives the push animation whose root motion moves the crate with the hero holding on, and the dismount lets it go.</summary>
public class CrateTests : HeroTest
{
    [Fact]
    public void TheHeroGrabsACrateAndThePushInputMovesIt()
    {
        Rigidbody crate = null;
        AddToLevel(() =>
        {
            GameObject box = new GameObject("Crate");
            box.transform.position = new Vector3(0f, 0.5f, 2f);
            box.AddComponent<BoxCollider>();
            crate = box.AddComponent<Rigidbody>();
            RigidBodyPushableBehaviour pushable = box.AddComponent<RigidBodyPushableBehaviour>();
            Serialized(pushable, "_rigidbody", crate);
            Transform grip = new GameObject("CrateGrip").transform;
            grip.SetParent(box.transform, false);
            // The grip sits 0.5 below and 0.8 behind the crate's centre. With the crate at (0,
            // 0.5, 2), that puts the mounted hero at (0, 0, 1.2), and the same offset is checked
            // again after pushing.
            grip.localPosition = new Vector3(0f, -0.5f, -0.8f);
            AIMount hold = box.AddComponent<AIMount>();
            Serialized(hold, "_enterLocation", grip);
            Serialized(hold, "_enterLookAt", box.transform);
            Serialized(hold, "_mountedParent", grip);
            MountAnimations(hold, "CrateDragging");
            Serialized(hold, "_onMountedCommands", new CommandBehaviour[0]);
            Serialized(hold, "_onDismountedCommands", new CommandBehaviour[0]);
            AVPushableMountBehaviour mount = box.AddComponent<AVPushableMountBehaviour>();
            Serialized(mount, "_aimount", hold);
            Transform spot = new GameObject("CrateSpot").transform;
            spot.position = new Vector3(0f, 0f, 0.5f);
            InteractableMountPushableBehaviour grab = box.AddComponent<InteractableMountPushableBehaviour>();
            Serialized(grab, "_interactableViewTransform", box.transform);
            Serialized(grab, "_interactionLocation", spot);
            Serialized(grab, "_pushable", pushable);
            Serialized(grab, "_mount", mount);
            Serialized(grab, "_conditions", new List<Condition>());
        });
        GameState game = StartNewGame();
        // Root motion of (0, 0, 1) is tied to the CrateBlend state; the push assertions below rely
        // on it for the one-unit move in z.
        Host.RootMotion(Hero.GetComponent<Animator>().runtimeAnimatorController, "Base Layer.CrateSM.CrateBlend", new Vector3(0f, 0f, 1f));
        Host.Step(30);

        Host.Press("Interact");
        Host.Step();
        // The test plays the mount animations itself and sends AnimationDone by hand, so the mount
        // completes within the next two frames.
        Animate("Base Layer.MountToPoint.360Mount.MOUNT_0_LF");
        Animate("Base Layer.CrateSM.MountCrate");
        Hero.SendMessage("AnimationDone");
        Host.Step(2);
        Assert.Equal(new Vector3(0f, 0f, 1.2f), Hero.transform.position);
        Assert.True(game.PushableControllerBehaviour.PushableController.IsMounted);
        Assert.IsType<CrateCharacterMotionState>(game.MainCharacterMotionSystem.CharacterMotionSystem.ActiveState);

        Host.SetAxis("MovementZ", 1f);
        Animate("Base Layer.CrateSM.CrateBlend");
        // Forward input with the default camera yields a DirectionY of 1, the parameter the crate
        // blend reads.
        Assert.Equal(1f, Hero.GetComponent<Animator>().GetFloat("DirectionY"), 1);
        Vector3 start = crate.position;
        Host.Step(30);
        Vector3 pushed = crate.position - start;
        Assert.Equal(1f, pushed.z, 1);
        Assert.Equal(0f, pushed.x, 2);
        Assert.Equal(crate.position + new Vector3(0f, -0.5f, -0.8f), Hero.transform.position);

        Host.SetAxis("MovementZ", 0f);
        Host.Press("PushableDismount");
        Host.Step(2);
        Assert.False(game.PushableControllerBehaviour.PushableController.IsMounted);
        // Ten more frames after dismounting leave the crate exactly where it was, so nothing keeps
        // driving it.
        start = crate.position;
        Host.Step(10);
        Assert.Equal(start, crate.position);
        Assert.Empty(UnexpectedErrors());
    }
}
