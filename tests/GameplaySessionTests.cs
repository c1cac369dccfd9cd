/*
 * Launches the game to the title screen, subscribes three gameplay-started handlers and a
 * done-loading handler, then picks New game and runs until the game state has loaded. The test
 * checks the active scene, the handlers' call order, the systems GameState built from the level,
 * the camera components and the opening fade. It finally checks the hero's height.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>New game starts a gameplay session in the level; GameState builds its systems from the level's objects.</summary>
public class GameplaySessionTests : GameStart
{
    [Fact]
    public void NewGameStartsGameplayInTheLevel()
    {
        List<int> order = new List<int>();
        bool doneLoading = false;
        Launch();
        RunToTitle();
        // The handlers are subscribed out of order; the assertion expects the default priority
        // first, then game debug mode, then interactables.
        GameBehaviour.SubscribeGameplayStartedEvent(g => order.Add(3000), GameStartPriorities.interactablesPriority);
        GameBehaviour.SubscribeGameplayStartedEvent(g => order.Add(1000), GameStartPriorities.defaultPriority);
        GameBehaviour.SubscribeGameplayStartedEvent(g => order.Add(2000), GameStartPriorities.gameDebugModePriority);
        // This is subscribed before Submit so the event raised during loading is not missed.
        Game.GameState.doneLoadingEvent += state => doneLoading = true;
        Submit();
        RunUntil(() => Game.GameState.IsLoaded);
        GameState game = Game.GameState;

        Assert.Equal(Start.GameScenes.FirstLevel, SceneManager.GetActiveScene().name);
        Assert.True(doneLoading);
        Assert.Equal(new[] { 1000, 2000, 3000 }, order.ToArray());
        Assert.Same(Hero.GetComponent<CharacterMotionSystemBehaviour>(), game.MainCharacterMotionSystem);
        Assert.NotNull(game.Inventory);
        Assert.NotNull(game.ObjectiveSystem);
        Assert.NotNull(game.ScreenShakeSystem);
        Assert.Equal((int)EInGameState.Playing, game.SubStateMachine.CurrentState.ID);
        Assert.NotNull(game.ThirdPersonCamera.Camera.GetComponent<Smaa.SMAA>());
        Assert.NotNull(game.ThirdPersonCamera.Camera.GetComponent<PostProcessingSettingsBehaviour>());
        Assert.Null(GameObject.Find("Camera_FX"));
        // The fade is still running when loading ends and is expected to finish within 60 frames.
        Assert.True(game.GameplayBehaviour.fadeBehaviour.Fader.IsFading);
        Host.Step(60);
        Assert.False(game.GameplayBehaviour.fadeBehaviour.Fader.IsFading);
        Assert.Equal(0f, Hero.transform.position.y, 2);
        Assert.Empty(UnexpectedErrors());
    }
}
