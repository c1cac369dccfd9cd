/*
 * The tests attach a MotionController to the hero or to an NPC and build one motion or input
 * strategy by hand. They change conditions through trigger keys, Host presses and the
 * ootiiInputStub's static axes. They check results through the controller's phase, stance, State
 * and target fields, and through Read for the motion's non-public base-class fields. Input runs a
 * strategy over the controller's State, and Enter plays an animator state and reports the
 * transition to the motion. A motion is updated only after its mIsActivatedFrame flag has been
 * cleared, as the tests do before calling UpdateMotion.
 */
using com.ootii.AI.Controllers;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The legacy motion-controller motions on the level's hero (stealth detected, crouch, ladder, adventure forward on the player's input) and the input strategies: an NPC's on its NavMesh agent, simulated input toward the controller's target, no input; and the root motion that moves a character while its controller is off. Their host, the motion controller, is not rebuilt, so the
/// test does its part: it asks a motion whether it starts, starts it, ends its activation frame and updates it, and reads what the motion did.
/// </summary>
public class LegacyMotionTests : NpcLevel
{
    [Fact]
    public void StealthDetectedPlaysWhileTheKeyIsSetAndCrouchTogglesTheStance()
    {
        MotionController controller = null;
        Dravotec.AV_Origin.ootiiMotionController.StealthDetected detected = null;
        Crouch crouch = null;
        AddToLevel(() =>
        {
            controller = Hero.AddComponent<MotionController>();
            detected = Layered(new Dravotec.AV_Origin.ootiiMotionController.StealthDetected(controller));
            crouch = Layered(new Crouch(controller));
        });
        GameState game = StartNewGame();
        Host.Step(30);
        // With the STEALTH_IS_DETECTED key not set, the motion does not start even after 30
        // frames.
        Assert.False(detected.TestActivate());

        game.TriggerSystem.SetKey("STEALTH_IS_DETECTED", true);
        Assert.True(detected.TestActivate());
        detected.Activate(null);
        // Activating it moves layer 0 into the detected phase.
        Assert.Equal(Dravotec.AV_Origin.ootiiMotionController.StealthDetected.PHASE_DETECTED, controller.GetAnimatorMotionPhase(0));
        detected.UpdateMotion();
        // While the key is still set, one update is enough for TestActivate to refuse, so the
        // motion does not start again while its condition stays true.
        Assert.False(detected.TestActivate());
        game.TriggerSystem.SetKey("STEALTH_IS_DETECTED", false);
        detected.UpdateMotion();
        game.TriggerSystem.SetKey("STEALTH_IS_DETECTED", true);
        // Clearing the key and updating once re-arms the motion, so setting the key again lets it
        // start again.
        Assert.True(detected.TestActivate());

        // Crouch does not start until the toggle action has been pressed.
        Assert.False(crouch.TestActivate());
        Host.Press("ToggleCrouch");
        Host.Step();
        Assert.True(crouch.TestActivate());
        crouch.Activate(null);
        Assert.Equal(MotionControllerStance.CROUCH, controller.Stance);
        Assert.Equal(Crouch.PHASE_START, controller.GetAnimatorMotionPhase(0));
        Host.Step();
        // The activation-frame flag is cleared by hand so that UpdateMotion runs its per-frame
        // logic instead of treating this frame as the activation frame.
        Serialized(crouch, "mIsActivatedFrame", false);
        crouch.UpdateMotion();
        // Without a second press, an update keeps the crouch stance.
        Assert.Equal(MotionControllerStance.CROUCH, controller.Stance);
        Host.Press("ToggleCrouch");
        Host.Step();
        crouch.UpdateMotion();
        // A second ToggleCrouch followed by an update returns the stance to NONE.
        Assert.Equal(MotionControllerStance.NONE, controller.Stance);
    }

    [Fact]
    public void ClimbLadderMountsAtTheBottomKeepsTheHeroOnTheRungsAndDismountsAtTheTop()
    {
        MotionController controller = null;
        Dravotec.AV_Origin.ootiiMotionController.ClimbLadder climb = null;
        InteractableLadderBehaviour ladder = null;
        AddToLevel(() =>
        {
            controller = Hero.AddComponent<MotionController>();
            climb = Layered(new Dravotec.AV_Origin.ootiiMotionController.ClimbLadder(controller));
            // The motion places the hero 0.5 short of the ladder bottom on z when mounting it from
            // below.
            Serialized(climb, "mBottomMountLadderPositionOffset", new Vector3(0f, 0f, -0.5f));
            // While on the rungs the hero is held 0.3 short of the ladder bottom on z.
            Serialized(climb, "mOnLadderPositionOffset", new Vector3(0f, 0f, -0.3f));
            GameObject bottom = new GameObject("LadderBottom");
            // With the ladder bottom at z 3, the mount point is at z 2.5 and the rung position is
            // at z 2.7.
            bottom.transform.position = new Vector3(0f, 0f, 3f);
            ladder = new GameObject("Ladder").AddComponent<InteractableLadderBehaviour>();
            Serialized(ladder, "_ladderBottom", bottom.transform);
            Serialized(ladder, "_conditions", new System.Collections.Generic.List<Condition>());
            Serialized(ladder, "_ladderHeight", 5);
        });
        StartNewGame();
        Host.Step(30);
        climb.LoadAnimatorData();
        Assert.False(climb.TestActivate());
        climb.MountLadder(ladder);
        // The motion refuses to start until MountLadder has given it a ladder.
        Assert.True(climb.TestActivate());
        Vector3 start = Hero.transform.position;
        climb.Activate(null);
        Assert.Equal(Dravotec.AV_Origin.ootiiMotionController.ClimbLadder.PHASE_MOUNT_BOTTOM, controller.GetAnimatorMotionPhase(0));
        int mount = Enter(climb, 0, "Base Layer.Ladder.Mount.MountBottom", 0.25f);
        climb.UpdateMotion();
        // At normalized time 0.25 of MountBottom, one update puts the hero exactly halfway from
        // its starting position to the mount point (0, 0, 2.5).
        Assert.Equal(Vector3.Lerp(start, new Vector3(0f, 0f, 2.5f), 0.5f), Hero.transform.position);

        int idle = Enter(climb, mount, "Base Layer.Ladder.OnLadder.IdleLeft");
        // Entering the on-ladder idle state puts the hero straight on the rung position (0, 0,
        // 2.7).
        Assert.Equal(new Vector3(0f, 0f, 2.7f), Hero.transform.position);
        Vector3 rootMotion = new Vector3(0.2f, 3.5f, 0.3f);
        Quaternion turn = Quaternion.Euler(0f, 30f, 0f);
        climb.CleanRootMotion(ref rootMotion, ref turn);
        Hero.transform.position += rootMotion;
        climb.LateUpdateMotion();
        // Cleaning the root motion and then running LateUpdateMotion keeps only the vertical 3.5
        // of the offset (0.2, 3.5, 0.3): x returns to 0 and z to 2.7.
        Assert.Equal(new Vector3(0f, 3.5f, 2.7f), Hero.transform.position);

        bool dismounted = false;
        climb.OnDismountedEvent += (sender, e) => dismounted = true;
        int up = Enter(climb, idle, "Base Layer.Ladder.OnLadder.UpLeft");
        // Entering the up state at this point switches layer 0 to the top-dismount phase.
        Assert.Equal(Dravotec.AV_Origin.ootiiMotionController.ClimbLadder.PHASE_DISMOUNT_TOP, controller.GetAnimatorMotionPhase(0));
        Enter(climb, up, "Base Layer.Ladder.Dismount.DismountTop", 0.95f);
        // Entering DismountTop at normalized time 0.95 does not raise OnDismountedEvent by itself;
        // the next UpdateMotion does.
        Assert.False(dismounted);
        climb.UpdateMotion();
        Assert.True(dismounted);
        // Once dismounted, the motion refuses to start again because it no longer has a ladder to
        // climb.
        Assert.False(climb.TestActivate());
    }

    [Fact]
    public void AdventureForwardTurnsTheHeroTowardTheCameraRelativeInputUntilItIsLetGo()
    {
        MotionController controller = null;
        AdventureForward forward = null;
        AddToLevel(() =>
        {
            controller = Hero.AddComponent<MotionController>();
            forward = Layered(new AdventureForward(controller));
        });
        GameState game = StartNewGame();
        Host.Step(30);
        // The controller uses the game camera, so input angles are measured from that camera's
        // facing, and a rotation speed of 360 is set.
        controller.CameraTransform = game.ThirdPersonCamera.CameraTransform;
        controller.RotationSpeed = 360f;
        forward.LoadAnimatorData();
        IMotionControllerInputStrategy input = new MotionControllerPlayerInputStrategy(controller);
        // Full right on the stub's movement X axis.
        com.ootii.Input.ootiiInputStub.MovementX = 1f;
        ControllerState state = Input(controller, input);
        Vector3 right = controller.CameraTransform.right;
        // Full right is 90 degrees from the camera's forward.
        Assert.Equal(90f, state.InputFromCameraAngle, 1);
        // The angle from the avatar is the signed turn from the hero's heading to the camera's
        // right vector, for example -30 if the hero already faces 120 degrees while the camera's
        // right is at 90.
        Assert.Equal(Mathf.DeltaAngle(Heading(Hero.transform.forward), Heading(right)), state.InputFromAvatarAngle, 1);
        Assert.True(forward.TestActivate());

        forward.Activate(null);
        Assert.Equal(AdventureForward.PHASE_START, controller.GetAnimatorMotionPhase(0));
        Hero.GetComponent<Animator>().Play(Animator.StringToHash("Base Layer.AdventureForward-SM.Forward"), 0, 0f);
        Serialized(forward, "mIsActivatedFrame", false);
        forward.UpdateMotion();
        // After one update the angular velocity around y is four times the input-from-avatar
        // angle, so 30 degrees of input gives 120.
        Assert.Equal(state.InputFromAvatarAngle * 4f, Read<Vector3>(forward, "mAngularVelocity").y, 1);
        Vector3 rootMotion = new Vector3(0.3f, 0f, -0.2f);
        Quaternion turn = Quaternion.Euler(0f, 30f, 0f);
        forward.CleanRootMotion(ref rootMotion, ref turn);
        // The motion discards the clip's root motion: both the move (0.3, 0, -0.2) and the
        // 30-degree turn come back as zero and identity.
        Assert.Equal((Vector3.zero, Quaternion.identity), (rootMotion, turn));

        // With the axis released, ten input-and-update rounds end the motion, and TestActivate
        // also refuses it while there is no input.
        com.ootii.Input.ootiiInputStub.MovementX = 0f;
        for (int i = 0; i < 10; i++)
        {
            Input(controller, input);
            forward.UpdateMotion();
        }
        Assert.False(Read<bool>(forward, "mIsActive"));
        Assert.False(forward.TestActivate());
    }

    [Fact]
    public void TheNavMeshInputStrategySteersAnNpcAlongItsAgentsWalkAndGivesNoMovementOnceItStops()
    {
        NavMeshAICharacter walker = null;
        MotionController controller = null;
        AddToLevel(() =>
        {
            GameObject route;
            // The NPC is created without a controller of its own, and the out route is the object
            // that receives its move-to actions.
            walker = Npc("Walker", false, out route);
            controller = walker.gameObject.AddComponent<MotionController>();
            // MaxSpeed 4 is the scale for the strategy's normalized speed.
            controller.MaxSpeed = 4f;
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(6f, 0f, -6f));
            // The NPC walks to (6, 0, -6) and then to (12, 0, -6).
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(12f, 0f, -6f));
        });
        StartNewGame();
        NavMeshAgent agent = walker.GetComponent<NavMeshAgent>();
        IMotionControllerInputStrategy input = new MotionControllerNavMeshAIInputStrategy(controller, walker, agent);
        Host.Step(5);
        ControllerState state = Input(controller, input);
        // Five frames into the walk, the strategy reports half of the maximum speed.
        Assert.Equal(0.5f, controller.TargetNormalizedSpeed, 3);
        // The agent is heading toward +x, which is 90 degrees, so the input angle is the hero's
        // turn from its own heading to 90.
        Assert.Equal(Mathf.DeltaAngle(Heading(walker.transform.forward), 90f), state.InputFromAvatarAngle, 1);
        Assert.Equal(0.5f, state.InputMagnitudeTrend.Value, 3);
        // The input forward vector is (0.5, 0, 0), which combines the +x direction with the 0.5
        // magnitude.
        Assert.Equal(0f, Vector3.Distance(new Vector3(0.5f, 0f, 0f), state.InputForward), 3);

        RunUntil(() => !walker.IsMoving);
        state = Input(controller, input);
        // Once the NPC has stopped, magnitude, angle and forward are all zero.
        Assert.Equal((0f, 0f, Vector3.zero), (state.InputMagnitudeTrend.Value, state.InputFromAvatarAngle, state.InputForward));
    }

    [Fact]
    public void SimulatedInputHeadsForTheControllersTargetAndNoInputHoldsStill()
    {
        MotionController controller = null;
        AddToLevel(() => controller = Hero.AddComponent<MotionController>());
        StartNewGame();
        Host.Step(30);
        controller.MaxSpeed = 4f;
        IMotionControllerInputStrategy simulated = new MotionControllerSimulateInputStrategy(controller);
        // With no target velocity or target position set, the simulated input has zero magnitude.
        Assert.Equal(0f, Input(controller, simulated).InputMagnitudeTrend.Value);

        controller.TargetVelocity = new Vector3(-2f, 0f, 0f);
        ControllerState state = Input(controller, simulated);
        // A target velocity of 2 with a MaxSpeed of 4 gives a magnitude of 2 / 4 = 0.5.
        Assert.Equal(0.5f, state.InputMagnitudeTrend.Value, 3);
        // The velocity points along -x, which is a heading of -90 degrees.
        Assert.Equal(Mathf.DeltaAngle(Heading(Hero.transform.forward), -90f), state.InputFromAvatarAngle, 1);

        controller.TargetVelocity = Vector3.zero;
        controller.TargetPosition = Hero.transform.position + new Vector3(3f, 0f, 3f);
        // The target position is offset by (3, 0, 3), the same 45-degree heading as the target
        // rotation.
        controller.TargetRotation = Quaternion.Euler(0f, 45f, 0f);
        controller.IsTargetRotationSet = true;
        float facing = Heading(Hero.transform.forward);
        state = Input(controller, simulated);
        Assert.Equal(Mathf.DeltaAngle(facing, 45f), state.InputFromAvatarAngle, 1);
        // The strategy turns the hero straight to the 45-degree target rotation and clears
        // IsTargetRotationSet, so the rotation is applied once.
        Assert.Equal(45f, Hero.transform.eulerAngles.y, 1);
        Assert.False(controller.IsTargetRotationSet);

        state = Input(controller, new MotionControllerNoInputStrategy());
        Assert.Equal((0f, 0f, Vector3.zero), (state.InputMagnitudeTrend.Value, state.InputFromAvatarAngle, state.InputForward));
        // The state's angle is 0, but the stub's static InputFromAvatarAngle is left as NaN, so
        // anything reading the stub must not do arithmetic on it unchecked.
        Assert.True(float.IsNaN(com.ootii.Input.ootiiInputStub.InputFromAvatarAngle));
    }

    [Fact]
    public void RootMotionMovesACharacterOnlyWhileItsMotionControllerIsOff()
    {
        GameObject guide = null;
        MotionController controller = null;
        AddToLevel(() =>
        {
            guide = new GameObject("Guide");
            guide.transform.position = new Vector3(-4f, 0f, 8f);
            guide.AddComponent<CharacterController>();
            Animator animator = guide.AddComponent<Animator>();
            // The guide has its own animator controller, whose Walk state moves it 1.5 along z.
            animator.runtimeAnimatorController = Host.AnimatorController("Guide", "Base Layer");
            Host.RootMotion(animator.runtimeAnimatorController, "Base Layer.Walk", new Vector3(0f, 0f, 1.5f));
            controller = guide.AddComponent<MotionController>();
            // MotionControllerRootMotion is added next to the controller; the test shows that only
            // one of the two moves the guide at a time.
            guide.AddComponent<MotionControllerRootMotion>();
        });
        StartNewGame();
        guide.GetComponent<Animator>().Play("Base Layer.Walk", 0);
        Host.Step(30);
        // With the controller enabled, 30 frames of Walk leave the guide where it started.
        Assert.Equal(new Vector3(-4f, 0f, 8f), guide.transform.position);

        controller.enabled = false;
        Host.Step(30);
        // With the controller disabled, the same 30 frames move it from z 8 to z 9.5, the walk
        // clip's 1.5.
        Assert.Equal(9.5f, guide.transform.position.z, 1);
    }

    /// <summary>The controller's input step: the strategy writes the frame's input into the controller's state.</summary>
    static ControllerState Input(MotionController controller, IMotionControllerInputStrategy strategy)
    {
        // The state is read from the controller, changed by the strategy through ref, and assigned
        // back to the controller, so later controller reads see this frame's input.
        ControllerState state = controller.State;
        strategy.ProcessInput(ref state);
        controller.State = state;
        return state;
    }

    static T Read<T>(object motion, string field)
    {
        // The field is looked up on MotionControllerMotion, so only non-public instance fields
        // declared on that base class can be read; any other name makes GetField return null and
        // the GetValue call throw.
        return (T)typeof(MotionControllerMotion).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(motion);
    }

    /// <summary>The hero's animator enters the state at the normalized time, and the controller tells the motion the state changed; gives the state's id.</summary>
    static int Enter(MotionControllerMotion motion, int previous, string state, float normalizedTime = 0f)
    {
        int id = Animator.StringToHash(state);
        // The state is played on layer 0 at the given normalized time, which the ladder test uses
        // to stand partway through the mount and dismount clips.
        Hero.GetComponent<Animator>().Play(id, 0, normalizedTime);
        // The motion is told about the transition from previous to the new state, which is how the
        // ladder motion moves between its phases in these tests.
        motion.OnAnimatorStateChange(previous, id);
        return id;
    }

    /// <summary>The motion on the controller's first layer, as the controller's motion list sets it.</summary>
    static T Layered<T>(T motion) where T : MotionControllerMotion
    {
        Serialized(motion, "mMotionLayer", new MotionControllerLayer());
        return motion;
    }
}
