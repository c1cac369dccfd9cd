/*
 * Starts a new game limited to the first level, then places and executes a
 * LoadNextLevelCommandBehaviour. It checks that the credits substate is active, the credits object
 * is shown, player input is blocked and the Scroll child has moved upward. After NavigationBack,
 * the test runs until the menu has loaded into its main menu state and then checks that the
 * credits are hidden.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The last level's next-level command rolls the credits; NavigationBack ends them and the game goes back to the menu.</summary>
public class CreditsTests : GameStart
{
    [Fact]
    public void TheLastLevelsEndRollsTheCreditsAndBackReturnsToTheMenu()
    {
        OnlyTheFirstLevel();
        GameState game = StartNewGame();
        Host.Step(60);
        LoadNextLevelCommandBehaviour end = Place<LoadNextLevelCommandBehaviour>("LevelEnd");
        Host.Step();
        end.Execute();
        Host.Step(60);

        Assert.Equal((int)EInGameState.CreditsScreen, game.SubStateMachine.CurrentState.ID);
        Assert.True(Game.creditsBehaviour.gameObject.activeInHierarchy);
        Assert.True(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        Host.Step(30);
        Assert.True(Game.creditsBehaviour.transform.Find("Scroll").localPosition.y > 0f);

        Host.Press("NavigationBack");
        RunUntil(() => Game.MenuState.IsLoaded && Game.MenuState.MenuSubStateMachine.CurrentState != null && MenuState == StateID.MainMenuState);
        Assert.False(Game.creditsBehaviour.gameObject.activeInHierarchy);
        Assert.True(Game.isActiveAndEnabled);
        Assert.Empty(UnexpectedErrors());
    }
}
