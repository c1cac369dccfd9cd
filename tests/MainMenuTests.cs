/*
 * The tests store a save with a checkpoint in PlayerPrefs, or no save, then launch to the title
 * and choose entries with navigation presses. They check the selected object, the dialog, the menu
 * state and the top state machine. Top is the state machine that holds the menu state, so its
 * current state tells whether the game has moved from the main menu to Game.
 */
using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The main menu's continue, new game (asking first over a checkpoint), chapters, options and quit, chosen by navigation input.</summary>
public class MainMenuTests : GameStart
{
    /// <summary>
    /// The save names a checkpoint in Level_01, so the menu offers Continue and treats New Game as
    /// something that would overwrite progress.
    /// </summary>
    const string SaveWithCheckpoint = "{\"version\":1,\"LastCheckpoint\":{\"uniqueCheckpointName\":\"Start\",\"levelID\":\"Level_01\",\"isNewLevelCheckpoint\":true}}";

    State.StateMachine Top { get { return Game.MenuState.ParentStateMachine; } }

    /// <summary>
    /// Selected reads the name of the object the event system has selected, so it throws if nothing
    /// is selected.
    /// </summary>
    string Selected { get { return EventSystem.current.currentSelectedGameObject.name; } }

    [Fact]
    public void WithACheckpointNewGameAsksFirstAndNoKeepsTheMenu()
    {
        PlayerPrefs.SetString("AVAutoSave", SaveWithCheckpoint);
        Launch();
        RunToTitle();
        // With a checkpoint, Continue is the first entry selected, and New Game is one step down.
        Assert.Equal("MENU_CONTINUE", Selected);
        Host.Press("NavigationDown");
        Host.Step();
        Host.Press("NavigationSelect");
        Host.Step(2);
        Assert.True(Game.dialogController.IsOpen);
        Assert.Contains("Start a new game? Your progress will be lost.", GameScenes.ScreenTexts());
        // While the dialog is open, the top state machine stays in MainMenu.
        Assert.Equal((int)EGameStateId.MainMenu, Top.CurrentState.ID);

        Host.Press("NavigationDown");
        Host.Step();
        // Down moves the dialog's selection from its first button to No.
        Assert.Equal("No", EventSystem.current.currentSelectedGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Host.Press("NavigationSelect");
        Host.Step();
        Assert.False(Game.dialogController.IsOpen);
        Assert.Equal((int)EGameStateId.MainMenu, Top.CurrentState.ID);
        // Answering No closes the dialog, keeps the main menu and keeps the checkpoint.
        Assert.True(Game.CheckpointManager.HasLastCheckpoint);

        // After No, the selection is back on New Game; selecting it opens the dialog again, and
        // the dialog's first button, selected without moving down, starts the game.
        Host.Press("NavigationSelect");
        Host.Step(2);
        Host.Press("NavigationSelect");
        Host.Step();
        Assert.False(Game.dialogController.IsOpen);
        Assert.Equal((int)EGameStateId.Game, Top.CurrentState.ID);
    }

    [Fact]
    public void ContinueLoadsTheLastCheckpoint()
    {
        PlayerPrefs.SetString("AVAutoSave", SaveWithCheckpoint);
        Launch();
        RunToTitle();
        Host.Press("NavigationSelect");
        Host.Step();
        // Choosing Continue takes effect within one frame: the checkpoint starts loading and the
        // top state is Game with the first level active.
        Assert.True(Game.CheckpointManager.IsLoading);
        Assert.Equal((int)EGameStateId.Game, Top.CurrentState.ID);
        Assert.Equal(GameScenes.FirstLevel, Game.GameInfo.ActiveLevelID);
    }

    [Fact]
    public void DownLeadsToChaptersOptionsAndQuit()
    {
        Launch();
        RunToTitle();
        // With no save, Continue is not offered and New Game is the first entry selected.
        Assert.Equal("MENU_NEW_GAME", Selected);
        Host.Press("NavigationDown");
        Host.Step();
        Assert.Equal("MENU_CHAPTER_SELECT", Selected);
        Host.Press("NavigationSelect");
        RunUntil(() => MenuState == StateID.LevelSelectState);
        Host.Step(30);
        Host.Press("NavigationBack");
        RunUntil(() => MenuState == StateID.MainMenuState);
        Host.Step(30);
        // Coming back from chapter select leaves the selection on the chapter select entry.
        Assert.Equal("MENU_CHAPTER_SELECT", Selected);

        Host.Press("NavigationDown");
        Host.Step();
        Host.Press("NavigationSelect");
        RunUntil(() => MenuState == StateID.OptionsState);
        Host.Step(30);
        Host.Press("NavigationBack");
        RunUntil(() => MenuState == StateID.MainMenuState);
        Host.Step(30);

        Host.Press("NavigationDown");
        Host.Step();
        // After returning from options, one press of down reaches Quit, so the selection stayed on
        // Options; choosing Quit makes the host record a quit request.
        Assert.Equal("MENU_QUIT", Selected);
        Host.Press("NavigationSelect");
        Host.Step();
        Assert.True(Host.QuitRequested);
    }
}
