/*
 * Opens two dialogs back to back on the title screen and logs the controller's open and close
 * events alongside each Yes action. Selecting Yes twice closes both dialogs in order. The expected
 * log shows that each Yes action runs after its dialog closes, and after the queued dialog has
 * already opened. Dialog builds a DialogInfo from a key in the interface localisation table, with
 * a single Yes button.
 */
using System;
using System.Collections.Generic;
using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The "Game" prefab's dialog controller shows a message with its buttons, queues a dialog asked for while one is open, and tells when each opens and closes.</summary>
public class DialogTests : GameStart
{
    [Fact]
    public void ADialogAskedForWhileOneIsOpenShowsWhenTheFirstCloses()
    {
        Launch();
        RunToTitle();
        List<string> log = new List<string>();
        Game.dialogController.OnDialogWindowOpenedEvent += sender => log.Add("opened");
        Game.dialogController.OnDialogWindowClosededEvent += sender => log.Add("closed");

        Game.dialogController.OpenDialog(Dialog("DIALOG_QUIT_GAME_MESSAGE", () => log.Add("quit: yes")));
        Game.dialogController.OpenDialog(Dialog("LOAD_CHECKPOINT_DIALOG", () => log.Add("load: yes")));
        Host.Step(2);
        Assert.Contains("Quit the game?", GameScenes.ScreenTexts());
        Assert.Contains("Yes", GameScenes.ScreenTexts());
        Assert.DoesNotContain("Load the last checkpoint?", GameScenes.ScreenTexts());

        Host.Press("NavigationSelect");
        Host.Step(2);
        Assert.True(Game.dialogController.IsOpen);
        Assert.Contains("Load the last checkpoint?", GameScenes.ScreenTexts());

        Host.Press("NavigationSelect");
        Host.Step(2);
        Assert.False(Game.dialogController.IsOpen);
        Assert.Equal(new[] { "opened", "closed", "opened", "quit: yes", "closed", "load: yes" }, log.ToArray());
        // With both dialogs closed, focus is back on the title screen's new game button.
        Assert.Equal("MENU_NEW_GAME", EventSystem.current.currentSelectedGameObject.name);
    }

    static DialogInfo Dialog(string key, Action yes)
    {
        return new DialogInfo(null, new LocalizedString(key, "interface"), null, new Dictionary<IString, Action> { { AVLocalization.YesString, yes } });
    }
}
