/*
 * Each test gets an input cacher and a HUD from the constructor. The first test registers a
 * message box controller on the HUD, queues two boxes and closes each with MenuEnter. The second
 * feeds a console view capped at three messages, both through its controller and directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The IMGUI HUD's message parts: a message box opens and closes on the HUD, and a message sent to the in-game console shows in its view.</summary>
public class HudMessageTests : TestScene
{
    /// <summary>
    /// xUnit builds a fresh class instance for each test, so every test starts with its own HUD.
    /// </summary>
    readonly HUD hud;

    public HudMessageTests()
    {
        Place<InputCacher>("Input");
        hud = Place<HUD>("HUD");
    }

    [Fact]
    public void AMessageBoxOpensOnTheHudClosesOnMenuEnterAndTheNextOneOpens()
    {
        RewiredInputProvider input = new RewiredInputProvider("DefaultPlayer");
        InputCacher.AddInputProvider(input);
        try
        {
            MessageBoxController boxes = Place<MessageBoxController>("MessageBoxes");
            int shown = 0, hidden = 0;
            boxes.messageBoxShownEvent += (sender, e) => shown++;
            boxes.messageBoxHiddenEvent += (sender, e) => hidden++;

            hud.AddElement(boxes, 10);
            MessageBox saved = boxes.AddMessageBox(new DefaultMessageBoxView(new StaticString("Game saved")), new List<Condition>());
            // The controller is added a second time on purpose; the assert below shows the HUD
            // still lists it only once.
            hud.AddElement(boxes, 10);
            MessageBox unlocked = boxes.AddMessageBox(new DefaultMessageBoxView(new StaticString("Level unlocked")), new List<Condition>());
            Host.Step(2);
            Assert.Equal(new IGUIElement[] { boxes }, hud.HUDElements);
            Assert.Same(saved, boxes.OpenMessageBox);
            // While a box is open, the screen centre counts as over the controller's view.
            Assert.True(boxes.IsOverView(Screen.width * 0.5f, Screen.height * 0.5f));

            Host.Press("MenuEnter");
            Host.Step();
            Assert.Same(unlocked, boxes.OpenMessageBox);
            Host.Press("MenuEnter");
            Host.Step();
            Assert.Null(boxes.OpenMessageBox);
            Assert.False(boxes.HasMessageBox(saved) || boxes.HasMessageBox(unlocked));
            Assert.Equal(3, shown);
            Assert.Equal(2, hidden);
        }
        finally
        {
            // The provider is removed so it does not stay registered on the static cacher after
            // this test.
            InputCacher.RemoveInputProvider(input);
        }
    }

    [Fact]
    public void ConsoleMessagesShowNewestFirstReplaceTheirTagAndKeepTheNewestWithinTheCap()
    {
        // The constructor argument caps the view at three messages.
        MessageConsoleView view = new MessageConsoleView(3);
        ConsoleController console = new ConsoleController(view);
        hud.AddElement(view, 0);
        // The shown messages are read from the view's non-public consoleModel field through
        // reflection.
        ConsoleModel shownModel = (ConsoleModel)typeof(ConsoleView).GetField("consoleModel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);

        console.OnMessageReceived(new StaticString("Checkpoint reached"));
        view.AddMessage(new StaticString("Saving 10%"), "save");
        // This second message with the "save" tag replaces the first one, so only two entries
        // remain, newest first.
        view.AddMessage(new StaticString("Saving 90%"), "save");
        Host.Step();
        Assert.Equal(new[] { "Saving 90%", "Checkpoint reached" }, shownModel.MessageList.Select(message => message.TextLine.Text));

        view.AddMessage(new StaticString("Item found"));
        view.AddMessage(new StaticString("Objective added"));
        Host.Step();
        // Adding two more would make four, so the cap of three drops the oldest, "Checkpoint
        // reached".
        Assert.Equal(new[] { "Objective added", "Item found", "Saving 90%" }, shownModel.MessageList.Select(message => message.TextLine.Text));

        // Clearing through the controller empties the model that the view shows.
        console.ClearMessages();
        Assert.Empty(shownModel.MessageList);
    }
}
