/*
 * Drives the title menu into level select and checks the shown title and picture for chapters 1
 * and 2. It then checks whether Select starts each chapter.
 */
using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The chapter select shows each chapter's title and its locked or unlocked picture; only an unlocked chapter starts, after a Yes.</summary>
public class ChapterSelectTests : GameStart
{
    [Fact]
    public void ALockedChapterCannotStartAndAnUnlockedOneStartsAfterYes()
    {
        Launch();
        RunToTitle();
        // From the title screen, one step down followed by Select opens level select.
        Host.Press("NavigationDown");
        Host.Step();
        Host.Press("NavigationSelect");
        RunUntil(() => MenuState == StateID.LevelSelectState);
        Host.Step(30);
        Image picture = GameObject.Find("Menu").transform.Find("LevelSelect/Window/LevelImage").GetComponent<Image>();
        Assert.Contains("Level 1", GameScenes.ScreenTexts());
        Assert.Equal("Level_01_unlocked", picture.sprite.name);

        Host.Press("NavigationRight");
        Host.Step(30);
        Assert.Contains("Level 2 (Locked)", GameScenes.ScreenTexts());
        Assert.Equal("Level_02_locked", picture.sprite.name);
        // Selecting the locked chapter opens no confirmation dialog, so nothing can start it.
        Host.Press("NavigationSelect");
        Host.Step(2);
        Assert.False(Game.dialogController.IsOpen);

        Host.Press("NavigationLeft");
        Host.Step(30);
        Assert.Contains("Level 1", GameScenes.ScreenTexts());
        Host.Press("NavigationSelect");
        Host.Step(2);
        Assert.Contains("Start this chapter?", GameScenes.ScreenTexts());
        // The second Select answers Yes. This moves the outer state machine to the Game state with
        // the first level active.
        Host.Press("NavigationSelect");
        Host.Step();
        Assert.Equal((int)EGameStateId.Game, Game.MenuState.ParentStateMachine.CurrentState.ID);
        Assert.Equal(GameScenes.FirstLevel, Game.GameInfo.ActiveLevelID);
    }
}
