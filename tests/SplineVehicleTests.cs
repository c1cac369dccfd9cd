/*
 * Plays spline vehicle scenarios in a running level. Each test builds tracks, carts and command or
 * action components inside AddToLevel, starts a game, then either executes commands directly or
 * presses input, steps the host and asserts positions, speeds, sound, camera and animator state.
 * The VehicleLevel helpers build the recurring pieces: splines through child points, carts with a
 * seat and an exit, and commands or end-of-spline actions whose fields are set through Serialized.
 * All tests therefore share the seat and exit offsets that their assertions compare against.
 * Commands are created while the level is built but executed only after StartNewGame, and the
 * expected speeds and distances assume that 30 host steps make one second of play.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The level's tracks and carts, as a level holds them: splines built from their children, carts that ride them.</summary>
public abstract class VehicleLevel : GameStart
{
    /// <summary>A Catmull-Rom spline through the given points, one child object each.</summary>
    protected static SplineBehaviour Track(string name, params Vector3[] points)
    {
        GameObject track = new GameObject(name);
        for (int i = 0; i < points.Length; i++)
            new GameObject(name + "_" + i).transform.SetParent(track.transform, false);
        // Every child is created before any is moved, and each is then given its world position.
        for (int i = 0; i < points.Length; i++)
            track.transform.GetChild(i).position = points[i];
        // The spline component is added last, so all its child points already exist and sit at the
        // given positions when it is attached.
        return track.AddComponent<SplineBehaviour>();
    }

    /// <summary>A vehicle of the given type at its speed, with a seat and an exit beside it.</summary>
    protected static SplineVehicleBehaviour Cart(string name, SplineVehicleBehaviour.EVehicleType type, float speed)
    {
        GameObject cart = new GameObject(name);
        SplineVehicleBehaviour vehicle = cart.AddComponent<SplineVehicleBehaviour>();
        // Type and speed go straight into the vehicle's serialized fields. Tests set further
        // fields, such as acceleration or wheel heating, on the returned vehicle in the same way.
        Serialized(vehicle, "_vehicleType", type);
        Serialized(vehicle, "_vehicleSpeed", speed);
        GameObject seat = new GameObject(name + "_Seat");
        seat.transform.SetParent(cart.transform, false);
        // The seat sits 0.5 above the cart's origin, and the ride test expects the hero to be
        // exactly there while riding.
        seat.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        GameObject exit = new GameObject(name + "_Exit");
        exit.transform.SetParent(cart.transform, false);
        // The exit sits 1.5 along the cart's local x. Tests compare the hero's position after
        // leaving with TransformPoint of this offset, so the cart's final rotation is taken into
        // account.
        exit.transform.localPosition = new Vector3(1.5f, 0f, 0f);
        Serialized(vehicle, "_vehicleMountPosition", seat.transform);
        Serialized(vehicle, "_vehicleExitPosition", exit.transform);
        return vehicle;
    }

    /// <summary>A command that puts the vehicle on the spline at the fraction.</summary>
    protected static SetVehicleSplineCommandBehaviour OnTrack(SplineVehicleBehaviour vehicle, ISplineBehaviour spline, float fraction = 0f)
    {
        SetVehicleSplineCommandBehaviour command = new GameObject("SetSpline_" + vehicle.name).AddComponent<SetVehicleSplineCommandBehaviour>();
        Serialized(command, "_vehicle", vehicle);
        Serialized(command, "_spline", spline);
        // A fraction of 0 puts the vehicle at the spline's start. On the chain tests' 1000-long
        // straight, 0.01 puts it 10 units along and 0.006 puts it 6 units along.
        Serialized(command, "_splineFraction", fraction);
        return command;
    }

    /// <summary>A command that seats the hero in the vehicle.</summary>
    protected static EnterVehicleCommandBehaviour Board(SplineVehicleBehaviour vehicle)
    {
        EnterVehicleCommandBehaviour command = new GameObject("Enter_" + vehicle.name).AddComponent<EnterVehicleCommandBehaviour>();
        Serialized(command, "_vehicle", vehicle);
        return command;
    }

    /// <summary>An action that runs when a vehicle reaches the end of the spline.</summary>
    protected static T AtEndOf<T>(ISplineBehaviour spline) where T : VehicleSplineCompletedAction
    {
        // Each action gets its own object named after its type. One spline can carry several
        // actions: the heating ride adds a command action and a new-spline action to the same
        // track.
        T action = new GameObject(typeof(T).Name).AddComponent<T>();
        Serialized(action, "_spline", spline);
        return action;
    }
}

/// <summary>The hero boards a mine cart through its interactable, rides its spline, crouches, leans into the bend, and the cart's view widens the camera with speed; the spline's end lets the hero off. A car speeds up and brakes before the spline's end.</summary>
public class MineCartRideTests : VehicleLevel
{
    [Fact]
    public void TheHeroBoardsRidesCrouchesAndExitsAtTheSplineEnd()
    {
        SplineVehicleBehaviour cart = null;
        AddToLevel(() =>
        {
            // The track runs straight for 10 units and then bends toward x 5; the lean check later
            // waits for the cart to reach that bend.
            SplineBehaviour track = Track("Track", new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 12f), new Vector3(5f, 0f, 22f));
            cart = Cart("MineCart", SplineVehicleBehaviour.EVehicleType.MineCart, 6f);
            cart.transform.position = new Vector3(0f, 0f, 2f);
            InteractableEnterVehicleBehaviour board = new GameObject("BoardMineCart").AddComponent<InteractableEnterVehicleBehaviour>();
            Serialized(board, "_interactableTransform", cart.transform);
            Serialized(board, "_interactionCharacterPosition", Hero.transform);
            Serialized(board, "_vehicleBehaviour", cart);
            Serialized(board, "_spline", track);
            // With empty condition and command lists and no synced animations, the interaction is
            // configured only through its cart, spline, positions and radius.
            Serialized(board, "_conditions", new List<Condition>());
            Serialized(board, "_commands", new List<CommandBehaviour>());
            Serialized(board, "_syncedAnimations", new AVSyncedAnimation[0]);
            Serialized(board, "_maxInteractionRadius", 2f);
            // The cart's view gets its own sway hinge and skinned mesh renderer; the camera's
            // field of view is checked against this ride.
            MineCartView view = cart.gameObject.AddComponent<MineCartView>();
            Serialized(view, "_vehicleBehaviour", cart);
            Serialized(view, "_swayHinge", new GameObject("SwayHinge").transform);
            Serialized(view, "skinnedMeshRenderer", cart.gameObject.AddComponent<SkinnedMeshRenderer>());
            AtEndOf<ExitVehicleSplineCompletedAction>(track);
        });
        GameState game = StartNewGame();
        // Thirty steps let the level settle before the resting field of view is stored as the
        // baseline.
        Host.Step(30);
        Camera camera = game.ThirdPersonCamera.Camera;
        float fov = camera.fieldOfView;

        Host.Press("Interact");
        // A single step after pressing Interact is enough for the hero to be in the vehicle.
        Host.Step();
        Assert.True(game.VehicleSystem.IsInVehicle);
        Host.Step(30);
        // The cart starts at z 2 with speed 6, so after one second it must be past z 6.
        Assert.True(cart.transform.position.z > 6f);
        // While riding, the hero sits exactly at the seat offset above the cart.
        Assert.Equal(cart.transform.position + new Vector3(0f, 0.5f, 0f), Hero.transform.position);
        Assert.True(camera.fieldOfView > fov);

        Host.Press("ToggleCrouch");
        Host.Step();
        // The crouch state is read from the vehicle cast to MineCartVehicle, and the hero's
        // animator must show it as well.
        Assert.True(((MineCartVehicle)cart.Vehicle).IsCrouched);
        Assert.True(Hero.GetComponent<Animator>().GetBool(MotionSystemConfig.PARAM_IS_CROUCHING));
        // The lean parameter turns positive only once the cart reaches the bend, and the hero must
        // still be riding at that point.
        RunUntil(() => Hero.GetComponent<Animator>().GetFloat("MineCartLeanDirection") > 0.1f);
        Assert.True(game.VehicleSystem.IsInVehicle);

        RunUntil(() => !game.VehicleSystem.IsInVehicle);
        // The exit action at the spline's end stops the cart exactly on the last point.
        Assert.Equal(new Vector3(5f, 0f, 22f), cart.transform.position);
        Assert.Equal(cart.transform.TransformPoint(new Vector3(1.5f, 0f, 0f)), Hero.transform.position);
        // Leaving restores the stored field of view exactly and clears the crouch flag.
        Assert.Equal(fov, camera.fieldOfView);
        Assert.False(Hero.GetComponent<Animator>().GetBool(MotionSystemConfig.PARAM_IS_CROUCHING));
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void ACarSpeedsUpThenBrakesToItsSlowestAtTheSplineEnd()
    {
        SplineVehicleBehaviour car = null;
        SetVehicleSplineCommandBehaviour onTrack = null;
        EnterVehicleCommandBehaviour board = null;
        AddToLevel(() =>
        {
            // A straight 100-long road with points 50 apart, ending at z 102.
            SplineBehaviour road = Track("Road", new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 52f), new Vector3(0f, 0f, 102f));
            car = Cart("Car", SplineVehicleBehaviour.EVehicleType.Car, 2f);
            // The expected values below follow from acceleration 4 and braking distance 10.
            Serialized(car, "_carAcceleration", 4f);
            Serialized(car, "_carBreakDistance", 10f);
            onTrack = OnTrack(car, road);
            board = Board(car);
            AtEndOf<ExitVehicleSplineCompletedAction>(road);
        });
        GameState game = StartNewGame();
        // The car is placed on the road before it is boarded, with both commands executed directly
        // and no input pressed.
        onTrack.Execute();
        board.Execute();
        Host.Step(30);
        // One second at acceleration 4 from speed 2 gives 2 + 4 = 6.
        Assert.Equal(6f, car.Vehicle.Speed, 1);

        // z 92 is the road's end at 102 less the braking distance of 10, so the speed read here is
        // the speed at the moment braking starts.
        RunUntil(() => car.transform.position.z > 92f);
        float braking = car.Vehicle.Speed;
        RunUntil(() => car.transform.position.z > 97f);
        // Halfway through the braking stretch, the speed must have fallen to between 50 and 60
        // percent of that starting value.
        Assert.InRange(car.Vehicle.Speed, braking * 0.5f, braking * 0.6f);
        RunUntil(() => !game.VehicleSystem.IsInVehicle);
        // At the stop the speed is exactly 1, the slowest the car brakes to.
        Assert.Equal(1f, car.Vehicle.Speed);
        Assert.Equal(new Vector3(0f, 0f, 102f), car.transform.position);
        Assert.Equal(car.transform.TransformPoint(new Vector3(1.5f, 0f, 0f)), Hero.transform.position);
        Assert.Empty(UnexpectedErrors());
    }
}

/// <summary>The cart's start clip plays when the hero gets in, and its drive loop's pitch and volume follow its speed.</summary>
public class VehicleAudioTests : VehicleLevel
{
    [Fact]
    public void TheDriveLoopFollowsTheCartsSpeed()
    {
        SplineVehicleBehaviour cart = null;
        SetVehicleSplineCommandBehaviour onTrack = null;
        EnterVehicleCommandBehaviour board = null;
        SetVehicleSpeedCommandBehaviour faster = null;
        AudioSource main = null, loop = null;
        AddToLevel(() =>
        {
            SplineBehaviour track = Track("Track", new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 32f), new Vector3(0f, 0f, 62f));
            cart = Cart("MineCart", SplineVehicleBehaviour.EVehicleType.MineCart, 6f);
            // The later pitch and volume values are checked against this maximum velocity of 20.
            Serialized(cart, "_maxVelocity", 20f);
            main = cart.gameObject.AddComponent<AudioSource>();
            loop = Sound("DriveLoop", 2f);
            loop.loop = true;
            MinecartAudioBehaviour audio = cart.gameObject.AddComponent<MinecartAudioBehaviour>();
            Serialized(audio, "vehicleBehaviour", cart);
            Serialized(audio, "mainSource", main);
            Serialized(audio, "driveLoopSource", loop);
            Serialized(audio, "startClip", new AudioClip("CartStart", 1f));
            Serialized(audio, "swayHingeSource", cart.gameObject.AddComponent<AudioSource>());
            onTrack = OnTrack(cart, track);
            board = Board(cart);
            faster = new GameObject("Faster").AddComponent<SetVehicleSpeedCommandBehaviour>();
            Serialized(faster, "_vehicle", cart);
            Serialized(faster, "_speed", 12f);
        });
        StartNewGame();
        Host.Step(10);
        // The drive loop plays from the start but is silent before anyone boards.
        Assert.True(loop.isPlaying);
        Assert.Equal(0f, loop.volume);

        onTrack.Execute();
        board.Execute();
        Host.Step();
        Assert.True(main.isPlaying);
        // After boarding at speed 6, the loop is expected at pitch 0.7 and full volume.
        Assert.Equal((0.7f, 1f), (loop.pitch, loop.volume));

        faster.Execute();
        Host.Step();
        // These are the pitch and volume expected once the cart's speed is set to 12, checked to
        // three decimals.
        Assert.Equal(12f / 11f, loop.pitch, 3);
        Assert.Equal(11f / 12.01f, loop.volume, 3);

        // The cart stops at the end of the 60-long track, and one more step lets the audio update:
        // the loop keeps playing but is muted again.
        RunUntil(() => !cart.Vehicle.IsMoving);
        Host.Step();
        Assert.True(loop.isPlaying);
        Assert.Equal(0f, loop.volume);
        Assert.Empty(UnexpectedErrors());
    }
}

/// <summary>A follower in a vehicle chain closes up to the chain distance behind the one ahead, and a chain distance command moves it back, and one removed from the chain falls behind and is put away; with alignment turned on, the first follower paces the chain's leader.</summary>
public class VehicleChainTests : VehicleLevel
{
    [Fact]
    public void TheFollowerKeepsTheChainDistance()
    {
        SplineVehicleBehaviour front = null, back = null;
        SetVehicleSplineCommandBehaviour frontOnTrack = null, backOnTrack = null;
        SetVehicleChainDistanceCommandBehaviour wider = null;
        RemoveVehicleFromChainCommandBehaviour drop = null;
        AddToLevel(() =>
        {
            // A straight 1000-long track at x 20, so each vehicle's distance along it is its
            // fraction times 1000.
            SplineBehaviour track = Track("Track", new Vector3(20f, 0f, 0f), new Vector3(20f, 0f, 500f), new Vector3(20f, 0f, 1000f));
            front = Cart("Front", SplineVehicleBehaviour.EVehicleType.Default, 5f);
            back = Cart("Back", SplineVehicleBehaviour.EVehicleType.Default, 5f);
            frontOnTrack = OnTrack(front, track, 0.01f);
            backOnTrack = OnTrack(back, track);
            SplineVehicleChainBehaviour chain = new GameObject("Chain").AddComponent<SplineVehicleChainBehaviour>();
            // Both carts are followers and no leader is set; the list order puts the front cart
            // ahead of the back one.
            Serialized(chain, "followerBehaviours", new List<SplineVehicleBehaviour> { front, back });
            wider = new GameObject("Wider").AddComponent<SetVehicleChainDistanceCommandBehaviour>();
            Serialized(wider, "vehicleChainBehaviour", chain);
            Serialized(wider, "distance", 5f);
            drop = new GameObject("Drop").AddComponent<RemoveVehicleFromChainCommandBehaviour>();
            Serialized(drop, "vehicleBehaviour", back);
            Serialized(drop, "splineVehicleChainBehaviour", chain);
        });
        StartNewGame();
        frontOnTrack.Execute();
        backOnTrack.Execute();
        // Placement takes effect without a step: the front cart is 10 units ahead right away.
        Assert.Equal(10f, Vector3.Distance(front.transform.position, back.transform.position), 1);

        // After 90 seconds the back cart has closed up to a gap of 3, while the front cart keeps
        // its speed of 5.
        Host.Step(30 * 90);
        Assert.Equal(3f, Vector3.Distance(front.transform.position, back.transform.position), 0);
        Assert.Equal(5f, front.Vehicle.Speed);

        // Raising the chain distance to 5 must widen the gap to 5 within another 90 seconds.
        wider.Execute();
        Host.Step(30 * 90);
        Assert.Equal(5f, Vector3.Distance(front.transform.position, back.transform.position), 0);

        // Once removed from the chain, the back cart is slower than the front cart after one step.
        // Later it is deactivated, having fallen more than 10 behind.
        drop.Execute();
        Host.Step();
        Assert.True(back.Vehicle.Speed < front.Vehicle.Speed);
        RunUntil(() => !back.gameObject.activeSelf);
        Assert.True(Vector3.Distance(front.transform.position, back.transform.position) > 10f);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void TheAlignmentCommandHasTheFollowerPaceTheLeaderPlusTheCurve()
    {
        SplineVehicleBehaviour leader = null, follower = null;
        SetVehicleSplineCommandBehaviour leaderOnTrack = null, followerOnTrack = null;
        SetVehicleAlignmentCommandBehaviour align = null;
        AddToLevel(() =>
        {
            SplineBehaviour track = Track("Track", new Vector3(20f, 0f, 0f), new Vector3(20f, 0f, 500f), new Vector3(20f, 0f, 1000f));
            leader = Cart("Leader", SplineVehicleBehaviour.EVehicleType.Default, 5f);
            follower = Cart("Follower", SplineVehicleBehaviour.EVehicleType.Default, 5f);
            // The leader sits 12 units along and the follower 6, so they start 6 apart.
            leaderOnTrack = OnTrack(leader, track, 0.012f);
            followerOnTrack = OnTrack(follower, track, 0.006f);
            SplineVehicleChainBehaviour chain = new GameObject("Chain").AddComponent<SplineVehicleChainBehaviour>();
            Serialized(chain, "leaderBehaviour", leader);
            Serialized(chain, "followerBehaviours", new List<SplineVehicleBehaviour> { follower });
            // The linear overhaul curve is what the alignment uses to pace the follower.
            Serialized(chain, "overhaulCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            align = new GameObject("Align").AddComponent<SetVehicleAlignmentCommandBehaviour>();
            Serialized(align, "splineVehicleChainBehaviour", chain);
            Serialized(align, "forceAlignment", true);
        });
        StartNewGame();
        leaderOnTrack.Execute();
        followerOnTrack.Execute();
        Host.Step(30);
        // Before alignment, both carts drive at 5 for a second and stay 6 apart.
        Assert.Equal(6f, Vector3.Distance(leader.transform.position, follower.transform.position), 1);

        align.Execute();
        Host.Step(30 * 3);
        // Three seconds after alignment is forced, the follower drives at 6 and the gap has closed
        // to 3.
        Assert.Equal(6f, follower.Vehicle.Speed, 3);
        Assert.Equal(3f, Vector3.Distance(leader.transform.position, follower.transform.position), 0);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void AFollowerShownAfterTheStartJoinsTheChain()
    {
        SplineVehicleBehaviour front = null, back = null;
        SetVehicleSplineCommandBehaviour frontOnTrack = null, backOnTrack = null;
        AddToLevel(() =>
        {
            SplineBehaviour track = Track("Track", new Vector3(20f, 0f, 0f), new Vector3(20f, 0f, 500f), new Vector3(20f, 0f, 1000f));
            front = Cart("Front", SplineVehicleBehaviour.EVehicleType.Default, 5f);
            back = Cart("Back", SplineVehicleBehaviour.EVehicleType.Default, 5f);
            // The back cart starts inactive, so it is not active when the game starts.
            back.gameObject.SetActive(false);
            frontOnTrack = OnTrack(front, track, 0.01f);
            backOnTrack = OnTrack(back, track);
            SplineVehicleChainBehaviour chain = new GameObject("Chain").AddComponent<SplineVehicleChainBehaviour>();
            Serialized(chain, "followerBehaviours", new List<SplineVehicleBehaviour> { front, back });
        });
        StartNewGame();
        frontOnTrack.Execute();
        // The back cart is shown two steps before it is placed on the track, and it must still
        // close up to the chain distance of 3.
        back.gameObject.SetActive(true);
        Host.Step(2);
        backOnTrack.Execute();
        Host.Step(30 * 90);
        Assert.Equal(3f, Vector3.Distance(front.transform.position, back.transform.position), 0);
        Assert.Empty(UnexpectedErrors());
    }
}

/// <summary>The speed ramp command speeds the current vehicle up or slows it down over its duration.</summary>
public class VehicleSpeedRampTests : VehicleLevel
{
    [Fact]
    public void ARampChangesTheSpeedOverItsDurationEitherWay()
    {
        SplineVehicleBehaviour cart = null;
        SetVehicleSplineCommandBehaviour onTrack = null;
        EnterVehicleCommandBehaviour board = null;
        IncreaseCurrentVehicleSpeedCommandBehaviour faster = null, slower = null;
        AddToLevel(() =>
        {
            cart = Cart("MineCart", SplineVehicleBehaviour.EVehicleType.MineCart, 6f);
            // The 500-long track lets both ramps finish well before its end.
            onTrack = OnTrack(cart, Track("Track", new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 502f)));
            board = Board(cart);
            faster = new GameObject("Faster").AddComponent<IncreaseCurrentVehicleSpeedCommandBehaviour>();
            Serialized(faster, "_speedChange", 3f);
            Serialized(faster, "_speedChangeDuration", 1f);
            slower = new GameObject("Slower").AddComponent<IncreaseCurrentVehicleSpeedCommandBehaviour>();
            Serialized(slower, "_speedChange", -4f);
            Serialized(slower, "_speedChangeDuration", 1f);
        });
        StartNewGame();
        onTrack.Execute();
        board.Execute();
        faster.Execute();
        // Half the one-second ramp gives 6 + 3 × 0.5 = 7.5.
        Host.Step(15);
        Assert.Equal(7.5f, cart.Vehicle.Speed, 1);
        Host.Step(30);
        // After the full duration the speed is 9 and stays there.
        Assert.Equal(9f, cart.Vehicle.Speed, 3);

        slower.Execute();
        Host.Step(15);
        // Slowing from 9 by 4 over one second gives 7 at the halfway point and 5 at the end.
        Assert.Equal(7f, cart.Vehicle.Speed, 1);
        Host.Step(30);
        Assert.Equal(5f, cart.Vehicle.Speed, 3);
    }
}

/// <summary>At the end of its spline the cart goes on along the track that the rail split leads to; the switch command flips the split.</summary>
public class RailSplitTests : VehicleLevel
{
    [Fact]
    public void AFlippedSplitSendsTheCartOntoTheOtherSpline()
    {
        SplineVehicleBehaviour cart = null;
        SetVehicleSplineCommandBehaviour onTrack = null;
        SwitchMineRailTrackSplitCommandBehaviour flip = null;
        AddToLevel(() =>
        {
            // The approach ends at z 10, where both the straight track and the branch begin.
            SplineBehaviour approach = Track("Approach", new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 6f), new Vector3(0f, 0f, 10f));
            SplineBehaviour straight = Track("Straight", new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 20f));
            SplineBehaviour branch = Track("Branch", new Vector3(0f, 0f, 10f), new Vector3(5f, 0f, 15f), new Vector3(10f, 0f, 20f));
            MineRailSplitBehaviour split = new GameObject("RailSplit").AddComponent<MineRailSplitBehaviour>();
            Serialized(split, "_straightSpline", straight);
            Serialized(split, "_switchedSpline", branch);
            // The new-spline action is given the split itself instead of a spline, so the split
            // decides which track follows.
            Serialized(AtEndOf<NewSplineVehicleSplineCompletedAction>(approach), "_newSpline", split);
            flip = new GameObject("Lever").AddComponent<SwitchMineRailTrackSplitCommandBehaviour>();
            Serialized(flip, "_mineRailSplitBehaviour", split);
            cart = Cart("MineCart", SplineVehicleBehaviour.EVehicleType.MineCart, 8f);
            onTrack = OnTrack(cart, approach);
        });
        StartNewGame();
        // Flipping once before the first ride sends the cart onto the branch, which ends at (10,
        // 0, 20).
        flip.Execute();
        onTrack.Execute();
        RunUntil(() => !cart.Vehicle.IsMoving);
        Assert.Equal(new Vector3(10f, 0f, 20f), cart.transform.position);

        // A second flip restores the straight track. Reusing the placement command puts the cart
        // back at the approach's start.
        flip.Execute();
        onTrack.Execute();
        RunUntil(() => !cart.Vehicle.IsMoving);
        Assert.Equal(new Vector3(0f, 0f, 20f), cart.transform.position);
        Assert.Empty(UnexpectedErrors());
    }
}

/// <summary>The set-black-smoke command places the level's black smoke on its spline at the fraction and speed it names.</summary>
public class BlackSmokeTests : VehicleLevel
{
    [Fact]
    public void TheBlackSmokeIsPlacedOnItsSpline()
    {
        SplineVehicleBehaviour smoke = null;
        SetBlackSmokeSplineCommandBehaviour place = null;
        AddToLevel(() =>
        {
            // A 40-long path at x -10 and height 2, so a fraction of 0.5 means z 20.
            SplineBehaviour path = Track("SmokePath", new Vector3(-10f, 2f, 0f), new Vector3(-10f, 2f, 40f));
            smoke = Cart("BlackSmoke", SplineVehicleBehaviour.EVehicleType.Default, 3f);
            // With a BlackSmokeBehaviour on the cart, the game is expected to register that cart
            // as its black smoke.
            Serialized(smoke.gameObject.AddComponent<BlackSmokeBehaviour>(), "_vehicleBehaviour", smoke);
            place = new GameObject("SetBlackSmoke").AddComponent<SetBlackSmokeSplineCommandBehaviour>();
            Serialized(place, "_spline", path);
            Serialized(place, "_splineFraction", 0.5f);
            Serialized(place, "_useCustomSpeed", true);
            // The custom speed of 9 replaces the cart's own speed of 3.
            Serialized(place, "_speed", 9f);
        });
        GameState game = StartNewGame();
        Assert.Same(smoke, game.BlackSmokeBehaviour.VehicleBehaviour);

        place.Execute();
        // Placement is immediate: the smoke sits at the path's midpoint before any step.
        Assert.Equal(0f, Vector3.Distance(new Vector3(-10f, 2f, 20f), smoke.transform.position), 1);
        Host.Step(30);
        Assert.Equal(9f, smoke.Vehicle.Speed);
        // One second at speed 9 from z 20 gives z 29.
        Assert.Equal(29f, smoke.transform.position.z, 1);
        Assert.Empty(UnexpectedErrors());
    }
}

/// <summary>Speed heats the cart's wheels (glow, sparks), the cooling command at a track part's end cools them, and wheels held at full heat for a second slow the cart to a stop that kills the hero.</summary>
public class WheelHeatingTests : VehicleLevel
{
    /// <summary>
    /// These fields are filled by Ride, so each test calls Ride before
    /// FramesAtFullHeatBeforeTheCartSlows reads them.
    /// </summary>
    SplineVehicleBehaviour cart;
    SetVehicleSplineCommandBehaviour onTrack;
    EnterVehicleCommandBehaviour board;
    Renderer wheel;

    [Fact]
    public void HeatRisesWithSpeedFallsInACoolingZoneAndOverheatingKills()
    {
        Ride(true);
        ParticleSystem sparks = cart.GetComponentsInChildren<ParticleSystem>()[0];
        Host.Step(30 * 5);
        Assert.True(sparks.isPlaying);
        // After five seconds the sparks are playing and the wheel's emission red is expected at
        // 0.01 × 50 = 0.5.
        Assert.Equal(0.01f * 50f / 160f * 160f, wheel.material.GetColor("_EmissionColor").r, 3);

        RunUntil(() => !sparks.isPlaying);
        // The sparks stop between z 600 and 700, after the first track part's end at z 602 where
        // the cooling command runs.
        Assert.InRange(cart.transform.position.z, 600f, 700f);

        // The cart holds full heat for 30 to 32 frames, about one second at 30 steps per second,
        // before it slows. The hero is still alive at that point.
        Assert.InRange(FramesAtFullHeatBeforeTheCartSlows(), 30, 32);
        Assert.False(Hero.GetComponent<DeathBehaviour>().IsDead);
        RunUntil(() => Hero.GetComponent<DeathBehaviour>().IsDead);
        // The hero's death comes with the cart fully stopped.
        Assert.Equal(0f, cart.Vehicle.Speed);
    }

    [Fact]
    public void TheFirstOverheatAlsoTakesASecondAtFullHeat()
    {
        Ride(false);
        Assert.InRange(FramesAtFullHeatBeforeTheCartSlows(), 30, 32);
    }

    int FramesAtFullHeatBeforeTheCartSlows()
    {
        // Full heat is taken as emission red reaching 0.01 × 160 = 1.6, counted from its starting
        // value of 0.01.
        RunUntil(() => wheel.material.GetColor("_EmissionColor").r >= 0.01f * 160f);
        int fullHeat = Time.frameCount;
        // Slowing means dropping below the cart's starting speed of 100.
        RunUntil(() => cart.Vehicle.Speed < 100f);
        return Time.frameCount - fullHeat;
    }

    /// <summary>The hero rides a heated cart at full speed; the first track part's end cools the wheels if asked.</summary>
    void Ride(bool coolingAtFirstEnd)
    {
        AddToLevel(() =>
        {
            // The first part is 600 long and the onward part 3400 long, so the cart is still
            // moving on the onward part when it overheats.
            SplineBehaviour track = Track("Track", new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 602f));
            SplineBehaviour onward = Track("Onward", new Vector3(0f, 0f, 602f), new Vector3(0f, 0f, 4002f));
            cart = Cart("MineCart", SplineVehicleBehaviour.EVehicleType.MineCart, 100f);
            wheel = new GameObject("Wheel").AddComponent<MeshRenderer>();
            wheel.transform.SetParent(cart.transform, false);
            wheel.material = new Material("Wheel");
            // The wheel's emission starts at a red of 0.01, the base the heat checks scale from.
            wheel.material.SetColor("_EmissionColor", new Color(0.01f, 0f, 0f, 1f));
            Serialized(cart, "_wheelHeatingEnabled", true);
            Serialized(cart, "_wheels", new[] { wheel.transform });
            Serialized(cart, "_sparksParticleSystem", new GameObject("Sparks").AddComponent<ParticleSystem>());
            Serialized(cart, "_smokeParticleSystem", new GameObject("Smoke").AddComponent<ParticleSystem>());
            Serialized(cart, "_wheelHeatingCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            // The hero's death behaviour is wired into the cart so that overheating can kill the
            // hero.
            Serialized(cart, "deathBehaviour", Hero.GetComponent<DeathBehaviour>());
            onTrack = OnTrack(cart, track);
            board = Board(cart);
            EnableVehicleCoolingDownCommandBehaviour cool = new GameObject("Cool").AddComponent<EnableVehicleCoolingDownCommandBehaviour>();
            Serialized(cool, "vehicleBehaviour", cart);
            // Cooling is attached only when asked for. Both actions then hang off the same track
            // end, next to the move onto the onward part.
            if (coolingAtFirstEnd) Serialized(AtEndOf<CommandsVehicleSplineCompletedAction>(track), "_commands", new List<CommandBehaviour> { cool });
            Serialized(AtEndOf<NewSplineVehicleSplineCompletedAction>(track), "_newSpline", onward);
        });
        StartNewGame();
        onTrack.Execute();
        board.Execute();
    }
}

/// <summary>James, in the cart behind, throws dynamite that blows up where the hero's cart arrives, along the next track part too, and fires pistol bursts at it.</summary>
public class MineCartChaseWeaponsTests : VehicleLevel
{
    [Fact]
    public void JamesThrowsDynamiteAtTheCartsPredictedPosition()
    {
        SplineVehicleBehaviour james = null, cart = null;
        SetVehicleSplineCommandBehaviour jamesOnTrack = null, cartOnTrack = null;
        AudioSource pistolSound = null;
        AddToLevel(() =>
        {
            SplineBehaviour first = Track("TrackPart1", new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 12f));
            SplineBehaviour second = Track("TrackPart2", new Vector3(0f, 0f, 12f), new Vector3(0f, 0f, 400f));
            // The chasing track runs 3 units to the side and starts 12 units behind the hero
            // cart's start.
            SplineBehaviour behind = Track("JamesTrack", new Vector3(3f, 0f, -10f), new Vector3(3f, 0f, 400f));
            cart = Cart("MineCart", SplineVehicleBehaviour.EVehicleType.MineCart, 4f);
            james = Cart("JamesCart", SplineVehicleBehaviour.EVehicleType.MineCart, 4f);
            // The end-of-spline action moves the hero cart from the first part to the second. The
            // connector lists that same link, which the weaponry helper is given as its track.
            Serialized(AtEndOf<NewSplineVehicleSplineCompletedAction>(first), "_newSpline", second);
            AVTrackPartConnector connector = new GameObject("Track").AddComponent<AVTrackPartConnector>();
            Serialized(connector, "_connections", Configs(connector, "Connection", Config(connector, "Connection", "from", first, "to", second)));

            JamesMineCartWeaponryHelper weapons = james.gameObject.AddComponent<JamesMineCartWeaponryHelper>();
            GameObject dynamite = new GameObject("Dynamite");
            DynamiteBehaviour stick = dynamite.AddComponent<DynamiteBehaviour>();
            Serialized(stick, "_explosion", new GameObject("Explosion").AddComponent<ParticleSystem>().gameObject);
            Serialized(stick, "_heightCurve", AnimationCurve.Linear(0f, 0f, 1f, 0f));
            Serialized(stick, "shakeScreenBehaviour", new GameObject("Shake").AddComponent<ShakeScreenCommandBehaviour>());
            Serialized(stick, "audioSource", dynamite.AddComponent<AudioSource>());
            Serialized(stick, "impactSound", new AudioClip("Boom", 1f));
            // The dynamite object is an inactive template. Thrown sticks are its instantiated
            // copies, which Unity names "Dynamite(Clone)".
            dynamite.SetActive(false);
            DynamiteThrowingBehaviour thrower = james.gameObject.AddComponent<DynamiteThrowingBehaviour>();
            Serialized(thrower, "_timeBetweenThrowing", 0.5f);
            Serialized(thrower, "_source", james.transform);
            Serialized(thrower, "_target", cart.transform);
            Serialized(thrower, "_weaponryHelper", weapons);
            Serialized(thrower, "_dynamite", stick);
            GameObject bullet = new GameObject("Bullet");
            bullet.AddComponent<MeshRenderer>();
            PistolBehaviour pistol = james.gameObject.AddComponent<PistolBehaviour>();
            pistolSound = james.gameObject.AddComponent<AudioSource>();
            // Each burst fires 2 to 4 shots at targets within a range of 50.
            Serialized(pistol, "_minNumberOfShots", 2);
            Serialized(pistol, "_maxNumberOfShots", 4);
            Serialized(pistol, "_maxShootingRange", 50f);
            Serialized(pistol, "_source", james.transform);
            Serialized(pistol, "_target", cart.transform);
            Serialized(pistol, "_bullet", bullet.AddComponent<BulletBehaviour>());
            Serialized(pistol, "_weaponryHelper", weapons);
            Serialized(pistol, "fireSound", new AudioClip("Shot", 0.3f));
            Serialized(pistol, "audioSource", pistolSound);
            Serialized(weapons, "_track", connector);
            Serialized(weapons, "_sourceVehicle", james);
            Serialized(weapons, "_targetVehicle", cart);
            Serialized(weapons, "pistolBehaviour", pistol);
            Serialized(weapons, "dynamiteBehaviour", thrower);
            jamesOnTrack = OnTrack(james, behind);
            cartOnTrack = OnTrack(cart, first);
        });
        // The random seed is fixed before the game starts, so the throws and shot counts repeat
        // from run to run.
        Random.seed = 16;
        StartNewGame();
        jamesOnTrack.Execute();
        cartOnTrack.Execute();
        ParticleSystem explosion = GameObject.Find("Explosion").GetComponent<ParticleSystem>();
        RunUntil(() => System.Array.Exists(Object.FindObjectsOfType<DynamiteBehaviour>(), d => d.name == "Dynamite(Clone)"));
        // The first thrown stick appears while the hero cart is still short of z 6, on the first
        // part.
        Assert.True(cart.transform.position.z < 6f);
        RunUntil(() => explosion.isPlaying);
        Host.Step(18);
        // Eighteen steps after the explosion starts, it sits on the cart, which is by then past z
        // 12. This shows the predicted position was carried onto the second part.
        Assert.Equal(0f, Vector3.Distance(explosion.transform.position, cart.transform.position), 0);
        Assert.True(cart.transform.position.z > 12f);

        RunUntil(() => pistolSound.isPlaying);
        // The bullet picked is the first one found with its renderer enabled, and it must point
        // within 15 degrees of the line from the chasing cart to the hero cart.
        BulletBehaviour shot = System.Array.Find(Object.FindObjectsOfType<BulletBehaviour>(), b => b.GetComponent<Renderer>().enabled);
        Assert.True(Vector3.Angle(shot.transform.forward, cart.transform.position - james.transform.position) < 15f);
    }
}
