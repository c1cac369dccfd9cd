/*
 * Plays one objective through a save cycle. One object carries add and complete commands keyed to
 * the same objective, and a disabled checkpoint at the hero's position is armed later. The
 * objective must show and fade in, and the checkpoint must save. Completing the objective must
 * remove its view. After relaunching and continuing, the objective must be back on screen, because
 * the save came before completion.
 */
using System.Linq;
using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Objectives HUD: an objective added by its command shows, completes and comes back from the checkpoint.</summary>
public class ObjectivesTests : GameStart
{
    const string Gate = "Find a way through the gate";

    /// <summary>
    /// Single throws unless exactly one objective view exists, so each read also checks that there
    /// is one.
    /// </summary>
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

            gate = Start.GameScenes.Checkpoint("CHECKPOINT_TEST_GATE", Hero.transform.position, Hero.transform.position).gameObject;
            // Kept inactive so the checkpoint cannot fire before the objective is added.
            gate.SetActive(false);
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
        // Completion waits for saving to end so the saved game still holds the objective as open.
        RunUntil(() => !Game.SavegameManager.IsSaving);

        complete.Execute();
        RunUntil(() => !OnScreen(Gate));
        Assert.Empty(GameObject.Find("Objectives").GetComponentsInChildren<ObjectiveItemView>());

        Relaunch();
        RunToTitle();
        GameObject.Find("MENU_CONTINUE").GetComponent<Button>().onClick.Invoke();
        RunUntil(() => Game.GameState.IsLoaded && OnScreen(Gate));
        Assert.Empty(UnexpectedErrors());
    }
}
