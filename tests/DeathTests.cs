/*
 * The first test places a death trigger at the hero's position and checks four things: the death
 * state, the DeathMenu substate, the stopped camera follow with blocked input, and the two window
 * texts. It then clicks load checkpoint and waits for a fresh gameplay object before checking the
 * hero is alive at the spawn point. The second test moves the hero to x 100 and runs until death,
 * by which time the hero has fallen below y -10.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A death trigger or the fall speed kills the hero; the camera stops following, the death window offers load checkpoint and quit, and load checkpoint restores the checkpoint.</summary>
public class DeathTests : GameStart
{
    [Fact]
    public void ADeathTriggerKillsTheHeroAndTheDeathWindowLoadsTheCheckpoint()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        Host.Build(() => Start.GameScenes.HeroTrigger("DeathTrigger", Hero.transform.position).AddComponent<DeathTriggerBehaviour>());
        Host.Step(30);

        Assert.True(game.GameplayBehaviour.deathBehaviour.IsDead);
        Assert.Equal((int)EInGameState.DeathMenu, game.SubStateMachine.CurrentState.ID);
        Assert.False(game.ThirdPersonCamera.ThirdPersonCamera.CameraFollowEnabled);
        Assert.True(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        Assert.Subset(new HashSet<string>(Start.GameScenes.ScreenTexts()), new HashSet<string> { "Load checkpoint", "Quit to menu" });

        GameplayBehaviour diedIn = game.GameplayBehaviour;
        diedIn.deathWindowBehaviour.transform.Find("Window/MENU_LOAD_CHECKPOINT").GetComponent<Button>().onClick.Invoke();
        // The old GameplayBehaviour is kept so the wait ends only once loading has produced a
        // different one. The object cast compares plain references instead of using Unity's
        // overloaded equality.
        RunUntil(() => game.IsLoaded && (object)game.GameplayBehaviour != diedIn);
        Host.Step();
        Assert.False(game.GameplayBehaviour.deathBehaviour.IsDead);
        Assert.Equal((int)EInGameState.Playing, game.SubStateMachine.CurrentState.ID);
        Assert.Equal(Start.GameScenes.SpawnPoint, Hero.transform.position);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void FallingFastKillsTheHero()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        Hero.transform.position = new Vector3(100f, 0f, 0f);
        RunUntil(() => game.GameplayBehaviour.deathBehaviour.IsDead);

        Assert.True(Hero.transform.position.y < -10f);
        Assert.Equal((int)EInGameState.DeathMenu, game.SubStateMachine.CurrentState.ID);
    }
}
