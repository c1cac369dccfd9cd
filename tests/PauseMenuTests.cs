/*
 * After sixty steps of play, the menu input must open the in-game menu, set the time scale to
 * zero, block input and show its entries. Back must raise the resume event exactly once, restore
 * play where the hero stood and let walking move the hero again. Load checkpoint must open a
 * dialog offering Yes and No.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The in-game sub-states and the pause menu: OpenIngameMenu pauses and blocks the player's input, Back resumes where the hero stood, load checkpoint asks first.</summary>
public class PauseMenuTests : HeroTest
{
    [Fact]
    public void OpenIngameMenuPausesAndBackResumesOnce()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        Vector3 stood = Hero.transform.position;
        int resumes = 0;
        game.GameplayBehaviour.inGameMenuMainWindowBehaviour.OnGameResumeEvent += (sender, e) => resumes++;

        Host.Press("OpenIngameMenu");
        Host.Step(30);
        Assert.Equal((int)EInGameState.InGameMenu, game.SubStateMachine.CurrentState.ID);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        // The four labels form the subset, so every one must be on screen; other texts may appear
        // too.
        Assert.Subset(new HashSet<string>(Start.GameScenes.ScreenTexts()), new HashSet<string> { "Resume", "Load checkpoint", "Options", "Quit to menu" });

        Host.Press("NavigationBack");
        Host.Step(30);
        Assert.Equal(1, resumes);
        Assert.Equal((int)EInGameState.Playing, game.SubStateMachine.CurrentState.ID);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        // The hero must not drift while paused: the distance rounds to zero at three decimals.
        Assert.Equal(0f, Vector3.Distance(stood, Hero.transform.position), 3);

        // The walking state is given 1.5 units of forward root motion and the axis is held. Moving
        // over one unit shows input flows again after resuming.
        Host.RootMotion(Hero.GetComponent<Animator>().runtimeAnimatorController, "Base Layer.BasedSM.Walking", new Vector3(0f, 0f, 1.5f));
        Host.SetAxis("MovementZ", 1f);
        Host.Step(2);
        Animate("Base Layer.BasedSM.Walking");
        Host.Step(30);
        Assert.True(Vector3.Distance(stood, Hero.transform.position) > 1f);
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
