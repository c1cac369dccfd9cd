using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The level's NPCs, as a level holds them: a controller object whose children are the NavMesh walker and its actions in order.</summary>
public abstract class NpcLevel : GameStart
{
    /// <summary>A NavMesh walker (NavMeshAICharacter with its agent and controller) under a new AI controller.</summary>
    protected static NavMeshAICharacter Npc(string name, bool loop, out GameObject route)
    {
        route = new GameObject(name + "_AI");
        route.AddComponent<AIControllerBehaviour>();
        GameObject body = new GameObject(name);
        body.transform.SetParent(route.transform, false);
        body.AddComponent<CharacterController>();
        body.AddComponent<NavMeshAgent>();
        NavMeshAICharacter character = body.AddComponent<NavMeshAICharacter>();
        Serialized(character, "_loopActions", loop);
        Serialized(character, "_addCharacter", true);
        Serialized(character, "_characterName", name);
        return character;
    }

    /// <summary>The next action of the route, at its place.</summary>
    protected static T Action<T>(GameObject route, Vector3 position) where T : CharacterActionBehaviour
    {
        GameObject action = new GameObject(typeof(T).Name);
        action.transform.SetParent(route.transform, false);
        action.transform.position = position;
        return action.AddComponent<T>();
    }
}

/// <summary>J117, J118: an NPC runs its action list (walks to a point, looks at one, runs commands, walks on) on its NavMesh agent, and loops or stops.</summary>
public class NpcActionListTests : NpcLevel
{
    [Fact]
    public void AnNpcRunsItsActionsAndLoopsOrStops()
    {
        AddToLevel(() =>
        {
            foreach (bool loop in new[] { true, false })
            {
                GameObject route;
                Npc(loop ? "Guard" : "Miner", loop, out route);
                float x = loop ? 5f : -5f;
                Serialized(Action<MoveToCharacterActionBehaviour>(route, new Vector3(x, 0f, 5f)), "_moveToSpeed", 2f);
                Serialized(Action<LookAtCharacterActionBehaviour>(route, new Vector3(x, 0f, 10f)), "_lookAtTime", 1f);
                SetBoolTriggerCommandBehaviour command = new GameObject("Rounds").AddComponent<SetBoolTriggerCommandBehaviour>();
                Serialized(command, "_triggerKey", loop ? "GUARD_ROUNDS" : "MINER_ROUNDS");
                Serialized(Action<ExecuteCommandsCharacterActionBehaviour>(route, new Vector3(x, 0f, 10f)), "_commands", new CommandBehaviour[] { command });
                Serialized(Action<MoveToCharacterActionBehaviour>(route, new Vector3(x + 5f * Mathf.Sign(x), 0f, 5f)), "_moveToSpeed", 2f);
            }
        });
        GameState game = StartNewGame();
        Transform guard = game.GetAICharacter("Guard").transform, miner = game.GetAICharacter("Miner").transform;
        Assert.Equal(0f, Vector3.Distance(new Vector3(5f, 0f, 5f), guard.position), 1);
        Assert.True(Vector3.Angle(guard.forward, Vector3.forward) < 1f);
        Assert.False(game.TriggerSystem.IsKeySet("GUARD_ROUNDS"));

        RunUntil(() => game.TriggerSystem.IsKeySet("GUARD_ROUNDS"));
        RunUntil(() => Vector3.Distance(new Vector3(10f, 0f, 5f), guard.position) < 0.5f);
        Assert.Equal(0f, Vector3.Distance(new Vector3(-10f, 0f, 5f), miner.position), 0);
        Assert.True(game.TriggerSystem.IsKeySet("MINER_ROUNDS"));

        RunUntil(() => Vector3.Distance(new Vector3(5f, 0f, 5f), guard.position) < 0.5f);
        Host.Step(30);
        Assert.True(Vector3.Distance(new Vector3(-10f, 0f, 5f), miner.position) < 0.5f);
        Assert.Empty(errors.FindAll(e => !e.StartsWith("Failed to")));
    }
}

/// <summary>J118: a NavMesh walker slows as it nears its target, and one hidden and shown again mid-walk walks on to its target.</summary>
public class NavMeshWalkerTests : NpcLevel
{
    [Fact]
    public void AWalkerSlowsNearItsTargetAndResumesAfterBeingHidden()
    {
        NavMeshAgent agent = null;
        AddToLevel(() =>
        {
            GameObject route;
            agent = Npc("Villager", false, out route).GetComponent<NavMeshAgent>();
            agent.gameObject.AddComponent<NavMeshAgentDistanceBasedSpeed>();
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(-20f, 0f, 20f));
            Action<MoveToCharacterActionBehaviour>(route, new Vector3(-20f, 0f, 40f));
        });
        GameState game = StartNewGame();
        Host.Step(5);
        Assert.Equal(7f, agent.speed);
        Assert.True(agent.transform.position.z > 20f);

        agent.gameObject.SetActive(false);
        Host.Step(2);
        agent.gameObject.SetActive(true);
        RunUntil(() => agent.hasPath && agent.remainingDistance < 2f);
        Assert.Equal(1.5f, agent.speed);
        Assert.Equal(-20f, agent.transform.position.x, 3);
        RunUntil(() => Vector3.Distance(new Vector3(-20f, 0f, 40f), agent.transform.position) < 0.5f);
        Assert.Empty(errors.FindAll(e => !e.StartsWith("Failed to")));
    }
}
