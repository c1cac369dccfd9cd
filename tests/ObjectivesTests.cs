using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J115 objectives HUD: an objective added by its command shows, completes and comes back from the checkpoint.</summary>
public class ObjectivesTests : GameStart
{
    const string Gate = "Find a way through the gate";

    static bool OnScreen(string text) { return GameScenes.ScreenTexts().Contains(text); }

    static CanvasGroup Item { get { return GameObject.Find("Objectives").GetComponentsInChildren<ObjectiveItemView>().Single().GetComponent<CanvasGroup>(); } }

    [Fact]
    public void AnAddedObjectiveFadesInCompletesAndComesBackFromTheCheckpoint()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        AddObjectiveCommandBehaviour add = null;
        CompleteObjectiveCommandBehaviour complete = null;
        GameObject gate = null;
        Host.Build(() =>
        {
            GameObject objective = new GameObject("GateObjective");
            add = objective.AddComponent<AddObjectiveCommandBehaviour>();
            Serialized(add, "_objectiveKey", "OBJECTIVE_TEST_GATE");
            complete = objective.AddComponent<CompleteObjectiveCommandBehaviour>();
            Serialized(complete, "_objectiveKey", "OBJECTIVE_TEST_GATE");

            gate = new GameObject("Checkpoint_Gate");
            gate.transform.position = Hero.transform.position;
            BoxCollider trigger = gate.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(4f, 4f, 4f);
            trigger.enabled = false;
            gate.SetActive(false);
            Serialized(gate.AddComponent<MainCharacterColliderTriggerBehaviour>(), "_conditions", new List<Condition>());
            AVCheckpointBehaviour checkpoint = gate.AddComponent<AVCheckpointBehaviour>();
            Serialized(checkpoint, "_uniqueCheckpointName", "CHECKPOINT_TEST_GATE");
            FieldInfo aiSpawns = typeof(AVCheckpointBehaviour).GetField("_aiSpawns", BindingFlags.Instance | BindingFlags.NonPublic);
            aiSpawns.SetValue(checkpoint, System.Array.CreateInstance(aiSpawns.FieldType.GetElementType(), 0));
            Serialized(checkpoint, "_checkpointLoadCommands", new CommandBehaviour[0]);
        });
        Host.Step(2);

        add.Execute();
        Host.Step(2);
        Assert.True(OnScreen(Gate));
        Assert.True(Item.alpha < 1f);
        Host.Step(30);
        Assert.Equal(1f, Item.alpha);

        gate.SetActive(true);
        RunUntil(() => game.TriggerSystem.IsKeySet("CHECKPOINT_TEST_GATE"));
        RunUntil(() => !Game.SavegameManager.IsSaving);

        complete.Execute();
        RunUntil(() => !OnScreen(Gate));
        Assert.Empty(GameObject.Find("Objectives").GetComponentsInChildren<ObjectiveItemView>());

        Relaunch();
        RunToTitle();
        GameObject.Find("MENU_CONTINUE").GetComponent<Button>().onClick.Invoke();
        RunUntil(() => Game.GameState.IsLoaded && OnScreen(Gate));
        Assert.Empty(errors.FindAll(e => !e.StartsWith("Failed to")));
    }
}
