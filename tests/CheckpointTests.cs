/*
 * Starts a new game, builds a checkpoint trigger, and changes the inventory, objectives and
 * trigger keys before walking the hero into the trigger. After a relaunch, submitting on the title
 * screen loads the saved state back.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Entering a checkpoint saves the spawn pose, the inventory, the objectives and the trigger keys; Continue restores them.</summary>
public class CheckpointTests : GameStart
{
    [Fact]
    public void ContinueRestoresWhatTheCheckpointSaved()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        Vector3 spawn = new Vector3(10f, 0f, 2f);
        Host.Build(() => Start.GameScenes.Checkpoint("CHECKPOINT_TEST", new Vector3(10f, 0f, 0f), spawn));
        Host.Step();
        // These changes are made before the hero enters the trigger so that the save includes
        // them.
        game.Inventory.AddItem(new InventoryItem("KEY"));
        game.ObjectiveSystem.AddObjective("FIND_THE_DOOR");
        game.TriggerSystem.SetKey("DOOR_OPEN", true);
        Hero.transform.position = new Vector3(10f, 0f, 0f);
        Host.Step(30);
        // The checkpoint marks itself as reached by setting a trigger key named after itself.
        Assert.True(game.TriggerSystem.IsKeySet("CHECKPOINT_TEST"));

        Relaunch();
        RunToTitle();
        List<string> objectives = new List<string>();
        // Subscribing before Submit catches the objective that loading adds back. Subscribing
        // afterwards would miss it.
        GameBehaviour.SubscribeGameplayStartedEvent(g => g.ObjectiveSystem.OnObjectiveAddedEvent += objective => objectives.Add(objective.ID));
        Submit();
        RunUntil(() => Game.GameState.IsLoaded);
        Host.Step();

        game = Game.GameState;
        // The hero stands at the spawn pose, not at the trigger position it walked into.
        Assert.Equal(spawn, Hero.transform.position);
        Assert.True(game.Inventory.HasItem("KEY"));
        Assert.Equal(new[] { "FIND_THE_DOOR" }, objectives.ToArray());
        Assert.True(game.TriggerSystem.IsKeySet("DOOR_OPEN"));
        Assert.False(Game.CheckpointManager.IsLoading);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void ADeadHeroReachesNoCheckpoint()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        // The hero is killed before the trigger is built on its own position, so standing inside
        // the trigger saves nothing.
        game.GameplayBehaviour.deathBehaviour.Die(false);
        Host.Build(() => Start.GameScenes.Checkpoint("CHECKPOINT_TEST", Hero.transform.position, Vector3.zero));
        Host.Step(30);
        Assert.False(game.TriggerSystem.IsKeySet("CHECKPOINT_TEST"));
    }
}
