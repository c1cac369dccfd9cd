/*
 * Builds a level in which a hero trigger volume runs commands on entry, then moves the hero by
 * setting its position and stepping frames. The first test sets a key and deactivates a gate
 * object on entry. It then reaches a checkpoint, clears the key and loads the checkpoint to show
 * that the saved key value comes back. The second test checks that the in-area condition reports
 * false after the hero leaves, even though the area's own condition was made to fail while the
 * hero was inside.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A player-collider trigger volume runs its commands when the hero walks in; the key they set passes its condition and comes back from the checkpoint save.</summary>
public class TriggerKeyTests : GameStart
{
    [Fact]
    public void HeroEnteringATriggerSetsAKeyThatTheCheckpointKeeps()
    {
        // Assigned inside the lambda given to AddToLevel, so the assertions made after
        // StartNewGame depend on that lambda having run.
        TriggerKeyValueCondition gateOpen = null;
        GameObject gate = null;
        AddToLevel(() =>
        {
            gate = new GameObject("Gate");
            // The setter and the condition must use the same key string; with different strings
            // the condition would never pass.
            SetBoolTriggerCommandBehaviour setKey = Place<SetBoolTriggerCommandBehaviour>("OpenGateKey", c => Serialized(c, "_triggerKey", "GATE_OPEN"));
            CommandSetActive hideGate = Place<CommandSetActive>("HideGate", c => { c.Target = gate; c.Active = false; });
            ExecuteCommandsTriggeredBehaviour commands = Start.GameScenes.HeroTrigger("GateTrigger", new Vector3(0f, 0f, 6f)).AddComponent<ExecuteCommandsTriggeredBehaviour>();
            // The enter commands run in list order: the key is set first, then the gate is
            // deactivated.
            Serialized(commands, "_triggerEnterCommandsToExecute", new List<CommandBehaviour> { setKey, hideGate });
            Serialized(commands, "_triggerExitCommandsToExecute", new List<CommandBehaviour>());
            gateOpen = Place<TriggerKeyValueCondition>("GateOpen", c => Serialized(c, "_triggerKey", "GATE_OPEN"));

            // Both checkpoint positions are at z 12, the spot the hero is moved to later and the z
            // asserted after loading.
            Start.GameScenes.Checkpoint("CHECKPOINT_LEVEL_01_GATE", new Vector3(0f, 0f, 12f), new Vector3(0f, 0f, 12f));
        });
        GameState game = StartNewGame();
        Host.Step(30);
        Assert.False(gateOpen.Passes);
        Assert.True(gate.activeSelf);

        Hero.transform.position = new Vector3(0f, 0f, 6f);
        Host.Step(5);
        Assert.True(gateOpen.Passes);
        Assert.False(gate.activeSelf);

        Hero.transform.position = new Vector3(0f, 0f, 12f);
        Host.Step(5);
        // Clearing the key after the checkpoint is reached means the assertion after loading can
        // pass only if the key's value is restored from the checkpoint.
        game.TriggerSystem.SetKey("GATE_OPEN", false);
        LoadCheckpointFromPauseMenu();

        Assert.True(game.TriggerSystem.IsKeySet("GATE_OPEN"));
        // The condition is looked up again rather than read through the captured reference, so the
        // assertion checks whichever condition exists after the load.
        Assert.True(Object.FindObjectOfType<TriggerKeyValueCondition>().Passes);
        Assert.Equal(12f, Hero.transform.position.z, 1);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void HeroLeavingATriggerWhoseConditionFailedInsideIsNoLongerInIt()
    {
        Condition inArea = null;
        AddToLevel(() =>
        {
            GameObject area = Start.GameScenes.HeroTrigger("LitArea", new Vector3(0f, 0f, 6f));
            TriggerKeyValueCondition lit = Place<TriggerKeyValueCondition>("Lit", c => Serialized(c, "_triggerKey", "AREA_LIT"));
            Serialized(area.GetComponent<MainCharacterColliderTriggerBehaviour>(), "_conditions", new List<Condition> { lit });
            inArea = area.AddComponent<MainCharacterColliderTriggerConditionBehaviour>();
        });
        GameState game = StartNewGame();
        // The key is set before the hero moves, so the area's condition already passes when the
        // hero enters.
        game.TriggerSystem.SetKey("AREA_LIT", true);
        Host.Step(30);

        Hero.transform.position = new Vector3(0f, 0f, 6f);
        Host.Step(5);
        Assert.True(inArea.Passes);
        // The key is cleared while the hero is inside, so leaving must be tracked even though the
        // area's condition no longer passes.
        game.TriggerSystem.SetKey("AREA_LIT", false);
        Hero.transform.position = new Vector3(0f, 0f, 12f);
        Host.Step(5);
        Assert.False(inArea.Passes);
        Assert.Empty(UnexpectedErrors());
    }
}
