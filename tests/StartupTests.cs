/*
 * Checks three things about launch. Saved settings are applied before the menu appears, and one
 * game root survives scene loads. The top state machine starts in the main menu and switches to
 * the game state when a level starts.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>PC launch, the persistent game root and the top-level state machine.</summary>
public class StartupTests : GameStart
{
    [Fact]
    public void LaunchAppliesTheSavedQualityLevelThenLoadsTheMenu()
    {
        // The settings are saved as JSON under the key the launch reads. A quality level of 1
        // after three frames shows they were applied by the time the menu scene became active.
        PlayerPrefs.SetString("AVUserSettings", JsonUtility.ToJson(new UserSettingsTO { Quality = 1, Language = "german" }));
        Host.Launch();
        Host.Step(3);
        Assert.Equal(1, QualitySettings.qualityLevel);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheGameRootIsBuiltOnceAndOutlivesSceneLoads()
    {
        Launch();
        GameBehaviour game = Game;
        Assert.NotNull(game.SavegameManager);
        Assert.NotNull(game.UserSettings);
        Assert.True(game.IsUsingLanguageSelector);
        Assert.IsType<Dravotec.PCUserProvider>(game.UserProvider);

        game.levelLoader.LoadLevel(Start.GameScenes.MenuScene);
        RunUntil(() => !game.levelLoader.IsLoadingLevel);
        Assert.Same(game, Game);
        // A single GameBehaviour after the menu load shows the load kept the existing root instead
        // of adding a second one.
        Assert.Single(Object.FindObjectsOfType<GameBehaviour>());
    }

    [Fact]
    public void TheMenuIsTheFirstStateAndStartingALevelEntersTheGameState()
    {
        Launch();
        State.StateMachine top = Game.MenuState.ParentStateMachine;
        Assert.Equal((int)EGameStateId.MainMenu, top.CurrentState.ID);
        RunToTitle();

        // The command runs directly, without any input. It must switch the top machine to the game
        // state and record FirstLevel as the active level.
        new StartLevelCommand(Game.GameInfo, Game.GameState, Start.GameScenes.FirstLevel).Execute();
        Assert.Equal((int)EGameStateId.Game, top.CurrentState.ID);
        Assert.Equal(Start.GameScenes.FirstLevel, Game.GameInfo.ActiveLevelID);
    }
}
