/*
 * Checks that an interaction ends only after its commands report done, by counting
 * interactionEndEvent. The first test builds an inspect interactable with two CommandSetActive
 * commands in front of the main camera of a running game, lets the controller select it and
 * presses Interact. The second drives an InteractableModel by hand with one rotate command,
 * stopping and restarting it while pumping its Update.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Latent commands: an inspect interaction runs its commands through latent adapters and ends when each has reported done; one stopped early and started again ends once more, when its command is done.</summary>
public class LatentCommandTests : GameStart
{
    [Fact]
    public void InspectInteractionRunsItsCommandsAndEndsWhenEachIsDone()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        GameObject note = null, candle = null;
        InteractableInspectBehaviour inspect = null;
        Host.Build(() =>
        {
            Transform camera = Camera.main.transform;
            note = new GameObject("Note");
            // Three units along the camera's view, so the controller can select it within the two
            // frames stepped next.
            note.transform.position = camera.position + camera.forward * 3f;
            candle = new GameObject("Candle");
            // Starts inactive, so switching it on proves the second command ran; LightCandle sets
            // only its Target.
            candle.SetActive(false);
            CommandSetActive takeNote = Place<CommandSetActive>("TakeNote", c => { c.Target = note; c.Active = false; });
            CommandSetActive lightCandle = Place<CommandSetActive>("LightCandle", c => c.Target = candle);
            inspect = Place<InteractableInspectBehaviour>("InspectNote", i =>
            {
                Serialized(i, "_interactableTransform", note.transform);
                Serialized(i, "_interactionCharacterPosition", Hero.transform);
                Serialized(i, "_conditions", new List<Condition>());
                Serialized(i, "_commandsToExecute", new List<CommandBehaviour> { takeNote, lightCandle });
            });
        });
        Host.Step(2);
        IInteractableView view = game.InteractableController.SelectedView;
        Assert.NotNull(view);
        Assert.NotNull(GameObject.Find("Gameplay/HUD/Interactable"));
        int ended = 0;
        view.InteractableModel.interactionEndEvent += (sender, e) => ended++;

        Host.Press("Interact");
        Host.Step();
        Assert.False(note.activeSelf);
        Assert.True(candle.activeSelf);
        // Both commands finish in the press frame, so the end event has fired exactly once by now.
        Assert.Equal(1, ended);
        Assert.False(view.InteractableModel.IsInteracting);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void AnInteractionStoppedEarlyAndStartedAgainEndsOnceWhenItsCommandIsDone()
    {
        InteractableModel model = new InteractableModel();
        model.AddInteractionCommand(new CommandRotateObject(new GameObject("Door").transform, new Vector3(0f, 90f, 0f), 90f));
        int ended = 0;
        model.interactionEndEvent += (sender, e) => ended++;

        model.Interact();
        model.StopInteracting();
        model.Interact();
        for (int i = 0; i < 60; i++)
        {
            Host.Step();
            // The model is created with new, not added to an object, so its Update is called by
            // hand after each frame.
            model.Update();
        }

        Assert.Equal(2, ended);
        Assert.False(model.IsInteracting);
    }
}
