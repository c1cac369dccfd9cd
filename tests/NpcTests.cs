/*
 * NpcLevel builds NPCs the way a level lays them out: an object carrying the AI controller, the
 * walker body as its first child, and one more child for each Action call. The test classes use
 * these helpers inside AddToLevel, start a new game and step the host until positions, animator
 * states or trigger keys show the expected behaviour. They cover action lists with and without
 * looping, following the hero, picking up, riding a zipline, climbing a ladder, distance-based
 * agent speed, an ambient spawner and a bed mount.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The level's NPCs, as a level holds them: a controller object whose children are the NavMesh walker and its actions in order.</summary>
public abstract class NpcLevel : HeroTest
{
    /// <summary>A NavMesh walker (NavMeshAICharacter with its agent and controller) under a new AI controller.</summary>
    protected static NavMeshAICharacter Npc(string name, bool loop, out GameObject route)
    {
        // The route object takes the _AI suffix and the AIControllerBehaviour; the body is
        // parented without keeping its world position, so it starts at the route's local origin.
        route = new GameObject(name + "_AI");
        route.AddComponent<AIControllerBehaviour>();
        GameObject body = new GameObject(name);
        body.transform.SetParent(route.transform, false);
        body.AddComponent<CharacterController>();
        body.AddComponent<NavMeshAgent>();
        NavMeshAICharacter character = body.AddComponent<NavMeshAICharacter>();
        // Naming the character with _addCharacter set is what the first test relies on when it
        // looks NPCs up by name with GetAICharacter.
        Serialized(character, "_loopActions", loop);
        Serialized(character, "_addCharacter", true);
        Serialized(character, "_characterName", name);
        return character;
    }

    /// <summary>The NPC with an animator and the motion system on NavMesh input, as an animated NPC has them.</summary>
    protected static NavMeshAICharacter Animated(NavMeshAICharacter npc)
    {
        npc.gameObject.AddComponent<Animator>().runtimeAnimatorController = Host.AnimatorController(npc.name, "Base Layer");
        CharacterMotionSystemBehaviour motion = npc.gameObject.AddComponent<CharacterMotionSystemBehaviour>();
        Serialized(motion, "_animatorWrapper", npc.gameObject.AddComponent<AnimatorWrapper>());
        Serialized(motion, "_characterController", npc.GetComponent<CharacterController>());
        Serialized(motion, "_relativeInputTransform", npc.transform);
        // EInputMethod is a non-public nested enum, so its NavMesh value is found by reflection
        // and parsed from its name.
        Serialized(motion, "_inputMethod", System.Enum.Parse(typeof(CharacterMotionSystemBehaviour).GetNestedType("EInputMethod", System.Reflection.BindingFlags.NonPublic), "NavMesh"));
        foreach (string state in new[] { "_crateEnabled", "_grappleEnabled", "_ropeSwingEnabled", "_ziplineEnabled" })
            Serialized(motion, state, false);
        return npc;
    }

    /// <summary>The next action of the route, at its place.</summary>
    protected static T Action<T>(GameObject route, Vector3 position) where T : CharacterActionBehaviour
    {
        // Each call appends a child to the route, so call order is action order; the position is
        // set after parenting, in world space.
        GameObject action = new GameObject(typeof(T).Name);
        action.transform.SetParent(route.transform, false);
        action.transform.position = position;
        return action.AddComponent<T>();
    }
}

/// <summary>An NPC runs its action list (walks to a point, looks at one, runs commands, walks on) on its NavMesh agent, and loops or stops; one that follows Adam walks after him and, hidden and shown again, walks on toward him; one picks up an item at its mount point, which runs the pickup's commands, and walks on; one rides a zipline and walks on from its end; one climbs a ladder, its agent off while on the rungs, and walks on from the top.</summary>
public class NpcActionListTests : NpcLevel
{
    [Fact]
    public void AnNpcRunsItsActionsAndLoopsOrStops()
    {
        AddToLevel(() =>
        {
            // Two NPCs get the same route mirrored on x: the guard loops at x 5 and the miner
            // stops at x -5, and the last move goes 5 further out, to x 10 and x -10.
            foreach (bool loop in new[] { true, false })
            {
                GameObject route;
                Npc(loop ? "Guard" : "Miner", loop, out route);
                float x = loop ? 5f : -5f;
                Serialized(Action<MoveToCharacterActionBehaviour>(route, new Vector3(x, 0f, 5f)), "_moveToSpeed", 2f);
                Serialized(Action<LookAtCharacterActionBehaviour>(route, new Vector3(x, 0f, 10f)), "_lookAtTime", 1f);
                Serialized(Action<ExecuteCommandsCharacterActionBehaviour>(route, new Vector3(x, 0f, 10f)), "_commands", new CommandBehaviour[] { SetKey(loop ? "GUARD_ROUNDS" : "MINER_ROUNDS") });
                Serialized(Action<MoveToCharacterActionBehaviour>(route, new Vector3(x + 5f * Mathf.Sign(x), 0f, 5f)), "_moveToSpeed", 2f);
            }
        });
        GameState game = StartNewGame();
        Transform guard = game.GetAICharacter("Guard").transform, miner = game.GetAICharacter("Miner").transform;
        // Right after the game starts, the guard is expected at its first point (5, 0, 5) to one
        // decimal place, facing +z, before its look-at or command has run.
        Assert.Equal(0f, Vector3.Distance(new Vector3(5f, 0f, 5f), guard.position), 1);
        Assert.True(Vector3.Angle(guard.forward, Vector3.forward) < 1f);
        Assert.False(game.TriggerSystem.IsKeySet("GUARD_ROUNDS"));

        RunUntil(() => game.TriggerSystem.IsKeySet("GUARD_ROUNDS"));
        RunUntil(() => Vector3.Distance(new Vector3(10f, 0f, 5f), guard.position) < 0.5f);
        // Once the guard reaches (10, 0, 5), the miner on the same timing is at (-10, 0, 5) to the
        // nearest whole unit and has run its command.
        Assert.Equal(0f, Vector3.Distance(new Vector3(-10f, 0f, 5f), miner.position), 0);
        Assert.True(game.TriggerSystem.IsKeySet("MINER_ROUNDS"));

        // The looping guard heads back to its first point, while 30 more steps leave the
        // non-looping miner at its last point.
        RunUntil(() => Vector3.Distance(new Vector3(5f, 0f, 5f), guard.position) < 0.5f);
        Host.Step(30);
        Assert.True(Vector3.Distance(new Vector3(-10f, 0f, 5f), miner.position) < 0.5f);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void AnNpcFollowsAdamAndWalksOnToHimAfterBeingHidden()
    {
        NavMeshAICharacter follower = null;
        AddToLevel(() =>
        {
            GameObject route;
            follower = Npc("Follower", false, out route);
            follower.transform.position = new Vector3(0f, 0f, -5f);
            Action<FollowAdamCharacterActionBehaviour>(route, Vector3.zero);
        });
        StartNewGame();
        // Gives the hero's walking state forward root motion so that the forced walk animation
        // moves the hero along z.
        Host.RootMotion(Hero.GetComponent<Animator>().runtimeAnimatorController, "Base Layer.BasedSM.Walking", new Vector3(0f, 0f, 3f));
        Host.Step(30);
        Host.SetAxis("MovementZ", 1f);
        Host.Step(2);
        Animate("Base Layer.BasedSM.Walking");
        RunUntil(() => Hero.transform.position.z > 12f);
        Host.SetAxis("MovementZ", 0f);
        Animate("Base Layer.BasedSM.Idle");
        // By the time the hero passes z 12, the follower, which started at z -5, has passed z 5.
        Assert.True(follower.transform.position.z > 5f);

        RunUntil(() => Vector3.Distance(Hero.transform.position, follower.transform.position) < 3.5f);
        // Hiding the follower for one step and showing it again must not send it away: for 60
        // steps it stays within 3.5 of the hero and ends between 1.5 and 2.5 from him.
        follower.gameObject.SetActive(false);
        Host.Step();
        follower.gameObject.SetActive(true);
        for (int i = 0; i < 60; i++)
        {
            Host.Step();
            Assert.True(Vector3.Distance(Hero.transform.position, follower.transform.position) < 3.5f);
        }
        Assert.InRange(Vector3.Distance(Hero.transform.position, follower.transform.position), 1.5f, 2.5f);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void AnNpcPicksUpAnItemAndWalksOn()
    {
        NavMeshAICharacter miner = null;
        AddToLevel(() =>
        {
            GameObject route;
            miner = Animated(Npc("Miner", false, out route));
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(-6f, 0f, 2f));
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(-6f, 0f, -4f));
            Serialized(Action<PickUpCharacterActionBehaviour>(route, new Vector3(-6f, 0f, -5f)), "_onMountCommands", new CommandBehaviour[] { SetKey("PICKAXE_TAKEN") });
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(-6f, 0f, -15f));
        });
        GameState game = StartNewGame();
        Animator animator = miner.GetComponent<Animator>();
        // The mount toward the pickup starts from the previous point at z -4, one unit before the
        // pickup's own spot.
        RunUntil(() => animator.GetBool(MotionSystemConfig.PARAM_START_MOUNT_TO_POINT));
        Assert.Equal(-4f, miner.transform.position.z, 0);
        Animate(miner, "Base Layer.MountToPoint.360Mount.MOUNT_0_LF");
        // Through the mount animation the pickup's command has not run; it runs during PickupMid,
        // by which time the miner has passed z -5.
        Assert.False(game.TriggerSystem.IsKeySet("PICKAXE_TAKEN"));
        Animate(miner, "Base Layer.Interactions.PickupMid");
        Assert.True(game.TriggerSystem.IsKeySet("PICKAXE_TAKEN"));
        Assert.True(miner.transform.position.z < -5f);
        RunUntil(() => Vector3.Distance(new Vector3(-6f, 0f, -15f), miner.transform.position) < 0.5f);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void AnNpcRidesAZiplineAndWalksOnFromItsEnd()
    {
        NavMeshAICharacter scout = null;
        AddToLevel(() =>
        {
            GameObject route;
            scout = Npc("Scout", false, out route);
            // The zipline component sits on the scout itself, with the scout as its avatar root;
            // this scout is not animated.
            Dravotec.Common.Zipline.ZiplineBehaviour hanger = scout.gameObject.AddComponent<Dravotec.Common.Zipline.ZiplineBehaviour>();
            Serialized(hanger, "_avatarRoot", scout.transform);
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(8f, 0f, -4f));
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(8f, 0f, -1f));
            AttachZiplineCharacterActionBehaviour ride = Action<AttachZiplineCharacterActionBehaviour>(route, new Vector3(8f, 0f, 0f));
            Serialized(ride, "_ziplineBehaviour", hanger);
            // The cable runs from (8, 3, 0) down to (8, 0.5, 20), so while riding, the scout is
            // raised above the ground along x 8.
            Serialized(ride, "_zipline", ZiplineTests.Zipline(new Vector3(8f, 3f, 0f), new Vector3(8f, 0.5f, 20f)));
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(12f, 0f, 24f));
        });
        StartNewGame();
        RunUntil(() => scout.transform.position.y > 1f);
        Assert.Equal(8f, scout.transform.position.x, 3);
        RunUntil(() => scout.transform.position.z > 10f);
        // Past z 10 the scout is still above y 0.5, so it is on the cable rather than walking.
        Assert.True(scout.transform.position.y > 0.5f);
        RunUntil(() => Vector3.Distance(new Vector3(12f, 0f, 24f), scout.transform.position) < 0.5f);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void AnNpcClimbsALadderAndWalksOnFromItsTop()
    {
        NavMeshAICharacter climber = null;
        AddToLevel(() =>
        {
            GameObject route;
            climber = Animated(Npc("Climber", false, out route));
            Host.AnimatorBehaviour<AnimationControllerBehaviour_Ladder>(climber.GetComponent<Animator>().runtimeAnimatorController);
            GameObject ladder = new GameObject("Ladder");
            GameObject bottom = new GameObject("LadderBottom");
            bottom.transform.position = new Vector3(-8f, 0f, 10f);
            InteractableLadderBehaviour interactable = ladder.AddComponent<InteractableLadderBehaviour>();
            Serialized(interactable, "_ladderBottom", bottom.transform);
            Serialized(interactable, "_conditions", new List<Condition>());
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(-8f, 0f, 4f));
            Serialized(Action<ClimbLadderCharacterActionBehaviour>(route, Vector3.zero), "_ladder", interactable);
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(-8f, 4f, 14f));
        });
        StartNewGame();
        Animator animator = climber.GetComponent<Animator>();
        // LadderUpRU gets 2 units of upward root motion, so forcing that state moves the climber
        // up.
        Host.RootMotion(animator.runtimeAnimatorController, "Base Layer.Ladders.LadderUpRU", new Vector3(0f, 2f, 0f));
        RunUntil(() => animator.GetBool(MotionSystemConfig.PARAM_START_MOUNT_TO_POINT));
        // The mount starts about half a unit short of the ladder bottom at (-8, 0, 10).
        Assert.True(Vector3.Distance(new Vector3(-8f, 0f, 9.5f), climber.transform.position) < 0.5f);
        Animate(climber, "Base Layer.MountToPoint.360Mount.MOUNT_0_LF");
        Animate(climber, "Base Layer.Ladders.LadderUpRU");
        // The agent is off on the rungs and still off while stepping onto the platform; only after
        // Idle does the climber walk on to (-8, 4, 14).
        Assert.False(climber.GetComponent<NavMeshAgent>().enabled);
        RunUntil(() => climber.transform.position.y > 4f);
        Animate(climber, "Base Layer.Ladders.LadderUpToPlatformRU");
        Assert.False(climber.GetComponent<NavMeshAgent>().enabled);
        Animate(climber, "Base Layer.BasedSM.Idle");
        RunUntil(() => Vector3.Distance(new Vector3(-8f, 4f, 14f), climber.transform.position) < 0.5f);
        Assert.Empty(UnexpectedErrors());
    }
}

/// <summary>A NavMesh walker walks to its target and slows as it nears it.</summary>
public class NavMeshWalkerTests : NpcLevel
{
    [Fact]
    public void AWalkerWalksToItsTargetAndSlowsNearIt()
    {
        NavMeshAgent agent = null;
        AddToLevel(() =>
        {
            GameObject route;
            agent = Npc("Villager", false, out route).GetComponent<NavMeshAgent>();
            // With NavMeshAgentDistanceBasedSpeed added, the test expects a speed of 7 after five
            // steps and 1.5 once the remaining path distance is under 2.
            agent.gameObject.AddComponent<NavMeshAgentDistanceBasedSpeed>();
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(-20f, 0f, 20f));
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(-20f, 0f, 40f));
        });
        StartNewGame();
        Host.Step(5);
        Assert.Equal(7f, agent.speed);
        // Five steps in, the walker is past z 20, beyond its first point and on its way to the
        // second.
        Assert.True(agent.transform.position.z > 20f);

        // Requiring hasPath keeps the wait from ending on a remaining distance read while no path
        // is set.
        RunUntil(() => agent.hasPath && agent.remainingDistance < 2f);
        Assert.Equal(1.5f, agent.speed);
        Assert.Equal(-20f, agent.transform.position.x, 3);
        RunUntil(() => Vector3.Distance(new Vector3(-20f, 0f, 40f), agent.transform.position) < 0.5f);
        Assert.Empty(UnexpectedErrors());
    }
}

/// <summary>An ambient spawner sends walkers along its path, no more than its limit at once, and puts each away at the path's end.</summary>
public class AmbientWalkerSpawnerTests : NpcLevel
{
    [Fact]
    public void WalkersSpawnAlongThePathAndGoAwayAtItsEnd()
    {
        CharacterPathsSpawner spawner = null;
        AddToLevel(() =>
        {
            // The walker prefab carries the same body parts that Npc builds, with a top speed of
            // 3; the model prefab is an empty object the spawner puts under each walker.
            GameObject walker = Host.RegisterPrefab("AmbientWalker", () =>
            {
                GameObject body = new GameObject("AmbientWalker");
                body.AddComponent<CharacterController>();
                body.AddComponent<NavMeshAgent>();
                Serialized(body.AddComponent<NavMeshAICharacter>(), "_maxMovementSpeed", 3f);
                return body;
            });
            GameObject model = Host.RegisterPrefab("VillagerModel", () => new GameObject("VillagerModel"));
            GameObject street = new GameObject("Street");
            Transform start = new GameObject("StreetStart").transform;
            start.position = new Vector3(30f, 0f, 0f);
            // The path's actions are children of a separate Street object, not of a spawned
            // walker; each walker starts at (30, 0, 0), walks to (30, 0, 10) and then to (40, 0,
            // 10).
            CharacterActionBehaviour[] walk = { Action<MoveToCharacterActionBehaviour>(street, new Vector3(30f, 0f, 10f)), Action<MoveToCharacterActionBehaviour>(street, new Vector3(40f, 0f, 10f)) };
            CharacterAIPath path = new CharacterAIPath();
            Serialized(path, "_characterSpawnLocation", start);
            Serialized(path, "_characterActions", walk);
            spawner = new GameObject("Spawner").AddComponent<CharacterPathsSpawner>();
            Serialized(spawner, "_characterPaths", new[] { path });
            Serialized(spawner, "_characterModels", new[] { model });
            Serialized(spawner, "_aiPrefab", walker.GetComponent<NavMeshAICharacter>());
            // Equal minimum and maximum spawn times make the interval fixed, and the limit of 2
            // caps the walkers alive at once.
            Serialized(spawner, "_minSpawnTime", 1f);
            Serialized(spawner, "_maxSpawnTime", 1f);
            Serialized(spawner, "_maxSpawnedCharacters", 2);
        });
        StartNewGame();
        RunUntil(() => spawner.transform.childCount == 1);
        Transform first = spawner.transform.GetChild(0);
        Assert.Equal(0f, Vector3.Distance(new Vector3(30f, 0f, 0f), first.position), 1);
        Assert.Equal("VillagerModel(Clone)", first.GetChild(0).name);
        Host.Step(60);
        // After 60 more steps a second walker has spawned while the first has moved past z 3; 45
        // steps later there are still only two.
        Assert.Equal(2, spawner.transform.childCount);
        Assert.True(first.position.z > 3f);
        Host.Step(45);
        Assert.Equal(2, spawner.transform.childCount);

        // A destroyed Unity object compares equal to null, so the wait ends when the first walker
        // is removed at the path's end; a replacement may already exist, hence one or two
        // children.
        RunUntil(() => first == null);
        Assert.InRange(spawner.transform.childCount, 1, 2);
        Assert.Empty(UnexpectedErrors());
    }
}

/// <summary>The mount command lays an NPC in its bed mount (the sleeping idle, held at the mount, its route paused, the mount's commands run) and the dismount command gets it up to walk on.</summary>
public class AIMountTests : NpcLevel
{
    [Fact]
    public void AnNpcMountsItsBedAndDismounts()
    {
        NavMeshAICharacter oxford = null;
        AIMount bed = null;
        SetAICharacterMountedCommandBehaviour lieDown = null;
        DismountMountCommandBehaviour getUp = null;
        AddToLevel(() =>
        {
            GameObject route;
            oxford = Animated(Npc("Oxford", false, out route));
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(10f, 0f, -10f));
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(10f, 0f, -30f));

            bed = new GameObject("Bed").AddComponent<AIMount>();
            bed.transform.position = new Vector3(14f, 0.5f, -12f);
            // The bed uses the Oxford_Sleeping mount animations and parents the mounted NPC to
            // itself; its mount and dismount commands set and clear OXFORD_ASLEEP.
            MountAnimations(bed, "Oxford_Sleeping");
            Serialized(bed, "_mountedParent", bed.transform);
            Serialized(bed, "_onMountedCommands", new CommandBehaviour[] { SetKey("OXFORD_ASLEEP") });
            Serialized(bed, "_onDismountedCommands", new CommandBehaviour[] { SetKey("OXFORD_ASLEEP", false) });
            lieDown = new GameObject("LieDown").AddComponent<SetAICharacterMountedCommandBehaviour>();
            Serialized(lieDown, "_characterName", "Oxford");
            Serialized(lieDown, "_mount", bed);
            getUp = new GameObject("GetUp").AddComponent<DismountMountCommandBehaviour>();
            Serialized(getUp, "_mount", bed);
            Serialized(getUp, "instant", true);
        });
        GameState game = StartNewGame();
        Host.Step();
        // The mount command finds the NPC by the name Oxford; within 30 steps the NPC lies at the
        // bed's exact position in the sleeping state.
        lieDown.Execute();
        Host.Step(30);
        Assert.True(bed.IsMounted);
        Assert.True(game.TriggerSystem.IsKeySet("OXFORD_ASLEEP"));
        Assert.True(oxford.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Sleeping.Sleeping"));
        Assert.Equal(bed.transform.position, oxford.transform.position);

        // With instant set, one step after dismounting the mount is free, the key is cleared and
        // the NPC is in Idle; it then walks on to the route's last point, so the route was held,
        // not dropped.
        getUp.Execute();
        Host.Step();
        Assert.False(bed.IsMounted);
        Assert.False(game.TriggerSystem.IsKeySet("OXFORD_ASLEEP"));
        Assert.True(oxford.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.BasedSM.Idle"));
        RunUntil(() => Vector3.Distance(new Vector3(10f, 0f, -30f), oxford.transform.position) < 0.5f);
        Assert.Empty(UnexpectedErrors());
    }
}
