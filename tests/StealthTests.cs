/*
 * Builds a level with a guard lamp, a reaction that sets two detected keys and two checkpoints,
 * then moves the hero into and out of the light. The lamp's spotlight volume feeds the detection
 * volume, and detection fires the trigger whose enter commands set the keys. The animator view
 * mirrors detection on the hero. The later checkpoint only registers once the triggered key has
 * been cleared.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A guard's spotlight detects the hero; the level's reaction sets the detected keys, the hero's animator shows it and no checkpoint is reached while detected.</summary>
public class StealthTests : GameStart
{
    [Fact]
    public void ASpotlightDetectsTheHeroAndBlocksCheckpointsWhileDetected()
    {
        SetBoolTriggerCommandBehaviour clear = null;
        AddToLevel(() =>
        {
            StealthActorBehaviour actor = Hero.AddComponent<StealthActorBehaviour>();
            Serialized(actor, "_childFinder", Hero.GetComponent<ChildObjectFinderBehaviour>());
            // Detection is tested against the hero's child named Spine, reached through the hero's
            // child finder.
            Serialized(actor, "_detectionTransformNames", new[] { "Spine" });

            Light lamp = new GameObject("GuardLamp").AddComponent<Light>();
            lamp.transform.position = new Vector3(0f, 4f, 14f);
            // The lamp sits at (0,4,14) and is aimed at (0,1,10), which is 5 units away and well
            // inside its range of 15. A hero standing at (0,0,10) is therefore under the cone.
            lamp.transform.LookAt(new Vector3(0f, 1f, 10f));
            lamp.spotAngle = 40f;
            lamp.range = 15f;
            SpotlightStealthVolumeBehaviour light = lamp.gameObject.AddComponent<SpotlightStealthVolumeBehaviour>();
            Serialized(light, "_light", lamp);
            VolumeStealthVolumeBehaviour detection = lamp.gameObject.AddComponent<VolumeStealthVolumeBehaviour>();
            Serialized(detection, "_stealthVolume", light);

            GameObject caught = new GameObject("Caught");
            Serialized(caught.AddComponent<StealthDetectedTriggerBehaviour>(), "_conditions", new List<Condition>());
            ExecuteCommandsTriggeredBehaviour reaction = caught.AddComponent<ExecuteCommandsTriggeredBehaviour>();
            Serialized(reaction, "_triggerEnterCommandsToExecute", new List<CommandBehaviour> { SetKey("STEALTH_IS_DETECTED"), SetKey("STEALTH_IS_DETECTED_TRIGGERED") });
            Serialized(reaction, "_triggerExitCommandsToExecute", new List<CommandBehaviour>());
            // This command is built with the level but run by the test itself. It clears only the
            // triggered key and leaves STEALTH_IS_DETECTED set.
            clear = SetKey("STEALTH_IS_DETECTED_TRIGGERED", false);
            Serialized(Hero.AddComponent<StealthAnimatorView>(), "_animator", Hero.GetComponent<Animator>());

            Start.GameScenes.Checkpoint("CHECKPOINT_DARK", new Vector3(-10f, 0f, 10f), new Vector3(-10f, 0f, 10f));
            Start.GameScenes.Checkpoint("CHECKPOINT_LATER", new Vector3(-20f, 0f, 10f), new Vector3(-20f, 0f, 10f));
        });
        GameState game = StartNewGame();
        Host.Step(10);
        // Ten frames at the start position, outside the cone, must not set the triggered key.
        Assert.False(game.TriggerSystem.IsKeySet("STEALTH_IS_DETECTED_TRIGGERED"));

        Hero.transform.position = new Vector3(0f, 0f, 10f);
        Host.Step(2);
        Assert.True(game.TriggerSystem.IsKeySet("STEALTH_IS_DETECTED_TRIGGERED"));
        Assert.True(Hero.GetComponent<Animator>().GetBool("StealthDetected"));

        // (-10,0,10) lies far off the lamp's axis, outside its 40° cone. The checkpoint failing to
        // register here therefore comes with the triggered key still set, not with the hero still
        // lit.
        Hero.transform.position = new Vector3(-10f, 0f, 10f);
        Host.Step(2);
        Assert.False(game.TriggerSystem.IsKeySet("CHECKPOINT_DARK"));
        clear.Execute();
        Hero.transform.position = new Vector3(-20f, 0f, 10f);
        Host.Step(2);
        Assert.True(game.TriggerSystem.IsKeySet("CHECKPOINT_LATER"));
        Assert.Empty(UnexpectedErrors());
    }
}
