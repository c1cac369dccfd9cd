/*
 * Places command and condition components in a test scene and checks how executers run them. The
 * cases are a limit on how often commands run, a wait for a condition, a failure on missing
 * references, and a sequence behind combined conditions. The enabled flag of an
 * UnpassableConditionBehaviour serves as the visible result of each toggle command.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Scene commands run, delayed, once, in sequence and behind conditions.</summary>
public class CommandFrameworkTests : TestScene
{
    [Fact]
    public void ExecuterRunsItsDelayedCommandsNoMoreOftenThanItsLimit()
    {
        UnpassableConditionBehaviour lamp = null;
        CommandExecuter executer = null;
        Host.Build(() =>
        {
            Place<UpdateActionPump>("Game");
            lamp = Place<UnpassableConditionBehaviour>("Lamp");
            CommandToggleComponent toggle = Place<CommandToggleComponent>("Toggle", c =>
            {
                c.targetComponents = new Behaviour[] { lamp };
                c.toggleType = CommandToggleComponent.EToggleType.Toggle;
                c.Delay = 0.5f;
            });
            executer = Place<CommandExecuter>("Executer", e =>
            {
                e.Commands = new CommandBehaviour[] { toggle };
                e.ExecutionAmount = 1;
            });
        });
        Host.Step();

        // Two calls are made against a limit of one, so only the first runs and the lamp is
        // toggled once.
        executer.Execute();
        executer.Execute();
        Host.Step(10);
        // The test expects 10 steps to fall inside the half-second delay, so nothing has toggled
        // yet.
        Assert.True(lamp.enabled);

        Host.Step(10);
        // One toggle turns the lamp off. A second run would have turned it back on.
        Assert.False(lamp.enabled);
        Assert.Empty(errors);
    }

    [Fact]
    public void ConditionBasedExecuterWaitsForItsConditionThenExecutesOnce()
    {
        GameObject key = null, door = null;
        Host.Build(() =>
        {
            key = new GameObject("Key");
            key.SetActive(false);
            door = new GameObject("Door");
            ObjectIsActiveCondition keyPresent = Place<ObjectIsActiveCondition>("KeyPresent", c => c.objectToBeActive = key);
            CommandToggleComponent open = Place<CommandToggleComponent>("Open", c =>
            {
                c.targetComponents = new Behaviour[] { door.AddComponent<UnpassableConditionBehaviour>() };
                c.toggleType = CommandToggleComponent.EToggleType.Toggle;
                c.executeOnlyOnce = true;
            });
            Place<ConditionBasedCommandExecuter>("Executer", e =>
            {
                e.command = open;
                e.condition = keyPresent;
            });
        });
        Behaviour doorState = door.GetComponent<UnpassableConditionBehaviour>();

        // While the key is inactive the condition fails and the door flag stays on.
        Host.Step(5);
        Assert.True(doorState.enabled);

        key.SetActive(true);
        // Once the key is active, the executer runs the open command within a few steps.
        Host.Step(4);
        Assert.False(doorState.enabled);
        Assert.Empty(errors);
    }

    [Fact]
    public void ExecuterWithoutItsReferencesStopsAtStart()
    {
        Place<ConditionBasedCommandExecuter>("Executer");
        Host.Step();
        // With both references missing, the command is the one reported, and the failure surfaces
        // at Start.
        Assert.Equal("ArgumentNullException: Value cannot be null. (Parameter 'command')", errors[0]);
    }

    [Fact]
    public void ConditionalSequenceRunsAllItsCommandsOnlyWhileEveryConditionPasses()
    {
        GameObject gate = null, first = null, second = null;
        ConditionalCommandBehaviour conditional = null;
        Host.Build(() =>
        {
            gate = new GameObject("Gate");
            first = new GameObject("First");
            second = new GameObject("Second");
            CommandSetActive hideFirst = Place<CommandSetActive>("HideFirst", c => { c.Target = first; c.Active = false; });
            CommandSetActive hideSecond = Place<CommandSetActive>("HideSecond", c => { c.Target = second; c.Active = false; });
            CommandSequential sequence = Place<CommandSequential>("Sequence", c => c.commands = new System.Collections.Generic.List<CommandBehaviour> { hideFirst, hideSecond });
            ObjectIsActiveCondition gateOpen = Place<ObjectIsActiveCondition>("GateOpen", c => c.objectToBeActive = gate);
            conditional = Place<ConditionalCommandBehaviour>("Conditional", c =>
            {
                // The second condition negates one that never passes, so only the gate decides
                // whether the sequence runs.
                c.conditions = new Condition[] { gateOpen, Place<NegativeConditionBehaviour>("Not", n => n.condition = Place<UnpassableConditionBehaviour>("Never")) };
                c.command = sequence;
            });
        });
        Host.Step();

        gate.SetActive(false);
        conditional.Execute();
        // With the gate inactive, neither command in the sequence runs.
        Assert.True(first.activeSelf && second.activeSelf);

        gate.SetActive(true);
        conditional.Execute();
        Assert.False(first.activeSelf || second.activeSelf);
    }
}
