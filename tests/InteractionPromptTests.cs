/*
 * Adds two inspectables to the level, one off to the side and one nearly straight ahead, starts a
 * new game and checks which one the prompt selects. Then Interact runs only that one's command.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Of the interactables in reach, the one nearest the screen centre gets the HUD prompt, and the interact press runs its commands.</summary>
public class InteractionPromptTests : GameStart
{
    /// <summary>
    /// Builds an inspectable whose only command adds the given item key, with the hero's own
    /// transform as the character position.
    /// </summary>
    static InteractableInspectBehaviour Inspectable(string name, Vector3 position, string item)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        AddInventoryItemCommandBehaviour add = go.AddComponent<AddInventoryItemCommandBehaviour>();
        Serialized(add, "_inventoryItemKey", item);
        InteractableInspectBehaviour inspect = go.AddComponent<InteractableInspectBehaviour>();
        Serialized(inspect, "_interactableTransform", go.transform);
        Serialized(inspect, "_interactionCharacterPosition", Hero.transform);
        Serialized(inspect, "_conditions", new List<Condition>());
        Serialized(inspect, "_commandsToExecute", new List<CommandBehaviour> { add });
        return inspect;
    }

    [Fact]
    public void ThePromptShowsForTheInteractableNearestTheScreenCentreAndThePressRunsItsCommands()
    {
        AddToLevel(() =>
        {
            // Aside is 2 m to the left. Ahead is almost straight in front at 2 m, so it is the one
            // nearest the screen centre.
            Inspectable("Aside", new Vector3(-2f, 1f, 1f), "SIDE_NOTE");
            Inspectable("Ahead", new Vector3(0.2f, 1.2f, 2f), "MAP");
        });
        GameState game = StartNewGame();
        Host.Step(30);

        // The prompt object is found by path under the Gameplay object's HUD.
        GameObject prompt = GameObject.Find("Gameplay").transform.Find("HUD/Interactable").gameObject;
        Assert.True(prompt.activeSelf);
        Assert.Equal(new Vector3(0.2f, 1.2f, 2f), game.InteractableController.SelectedView.Position);

        Host.Press("Interact");
        Host.Step(5);
        Assert.Equal(1, game.Inventory.ItemCount("MAP"));
        // SIDE_NOTE staying at zero shows that only the selected interactable's commands ran.
        Assert.Equal(0, game.Inventory.ItemCount("SIDE_NOTE"));
        Assert.Empty(UnexpectedErrors());
    }
}
