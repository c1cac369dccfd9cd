using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J6, J16: the in-game sub-states and the pause menu: OpenIngameMenu pauses and blocks the player's input, Back resumes, load checkpoint asks first.</summary>
public class PauseMenuTests : GameStart
{
    [Fact]
    public void OpenIngameMenuPausesAndBackResumesOnce()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        int resumes = 0;
        game.GameplayBehaviour.inGameMenuMainWindowBehaviour.OnGameResumeEvent += (sender, e) => resumes++;

        Host.Press("OpenIngameMenu");
        Host.Step(30);
        Assert.Equal((int)EInGameState.InGameMenu, game.SubStateMachine.CurrentState.ID);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        Assert.Subset(new HashSet<string>(Start.GameScenes.ScreenTexts()), new HashSet<string> { "Resume", "Load checkpoint", "Options", "Quit to menu" });

        Host.Press("NavigationBack");
        Host.Step(30);
        Assert.Equal(1, resumes);
        Assert.Equal((int)EInGameState.Playing, game.SubStateMachine.CurrentState.ID);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void LoadCheckpointAsksYesOrNo()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        Host.Press("OpenIngameMenu");
        Host.Step(30);

        GameObject.Find("MENU_LOAD_CHECKPOINT").GetComponent<Button>().onClick.Invoke();
        Host.Step();
        Assert.True(Game.dialogController.IsOpen);
        Assert.Subset(new HashSet<string>(Start.GameScenes.ScreenTexts()), new HashSet<string> { "Yes", "No" });
    }
}
