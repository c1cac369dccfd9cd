/*
 * Builds a gameplay camera, two shot cameras, a hidden props object and a hero object, and hands
 * them to a CutSceneBehaviour through a CameraController. Every end event is recorded in a list.
 * One test times the shots with a wall-clock stopwatch, because shot times are in seconds while
 * the host advances by frames. It checks the blend, each shot, and the return to the gameplay
 * camera with props hidden and the hero shown again. The other test presses a key mid-scene and
 * checks that the scene ends at once and the end event fires only once.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A cut scene blends to its first shot, holds each shot for its time, returns to the gameplay camera and reports its end; any key skips it.</summary>
public class CutSceneTests : TestScene
{
    Camera gameplay, first, second;
    GameObject props, hero;
    CutSceneBehaviour cutScene;
    /// <summary>
    /// Filled by the end-event handler; the tests compare it with a single entry to show that the
    /// event fires exactly once.
    /// </summary>
    readonly List<CutSceneBehaviour> ended = new List<CutSceneBehaviour>();

    public CutSceneTests()
    {
        Host.Build(() =>
        {
            gameplay = Place<Camera>("GameplayCamera");
            first = Place<Camera>("Shot1", c => c.transform.position = new Vector3(0f, 0f, 10f));
            second = Place<Camera>("Shot2", c => c.transform.position = new Vector3(10f, 0f, 0f));
            props = new GameObject("CutSceneProps");
            props.SetActive(false);
            hero = new GameObject("Hero");
            CameraController controller = Place<CameraController>("CameraController", c => c.activeCamera = gameplay);
            cutScene = Place<CutSceneBehaviour>("CutScene", c =>
            {
                c.cameraController = controller;
                c.cameras = new List<Camera> { first, second };
                c.shotTimesInSeconds = new List<float> { 0.5f, 0.5f };
                c.gameObjectsToActivate.Add(props);
                c.gameObjectsToDeactivate.Add(hero);
            });
        });
        cutScene.raiseCutSceneEndedEvent += (sender, e) => ended.Add(e.CutScene);
        Host.Step();
    }

    /// <summary>
    /// Sleeps in 10 ms slices until the stopwatch reaches the given time, so the scene's
    /// seconds-based shot timers have run out before the next step.
    /// </summary>
    static void SleepUntil(Stopwatch clock, int milliseconds)
    {
        while (clock.ElapsedMilliseconds < milliseconds) Thread.Sleep(10);
    }

    [Fact]
    public void ShotsPlayInTimeThenTheGameplayCameraReturns()
    {
        Stopwatch clock = Stopwatch.StartNew();
        cutScene.StartCutScene(new LinearTransformationBlendStrategy(), 0.5f);
        Assert.True(props.activeSelf);
        Assert.False(hero.activeSelf);
        Assert.False(first.gameObject.activeSelf);

        Host.Step(8);
        // Partway through the linear blend, the gameplay camera lies between its start at z 0 and
        // the first shot at z 10; the 3 to 7 range allows for frame timing.
        Assert.InRange(gameplay.transform.position.z, 3f, 7f);
        Host.Step(10);
        Assert.Same(first, cutScene.cameraController.ActiveCamera);
        Assert.True(first.isActiveAndEnabled);
        Assert.False(gameplay.enabled);
        // Once the first shot takes over, the gameplay camera sits back at the origin, so the
        // blend moved it only for the transition.
        Assert.True(gameplay.transform.position == Vector3.zero);
        // The first shot lasts 0.5 s, so this check must run before 500 ms have passed or the
        // second shot may already be active.
        Assert.True(clock.ElapsedMilliseconds < 500, "the first shot's time ran out before it was checked");

        SleepUntil(clock, 600);
        Host.Step();
        Assert.Same(second, cutScene.cameraController.ActiveCamera);
        Assert.False(first.enabled);
        Assert.Empty(ended);

        SleepUntil(clock, 1100);
        Host.Step();
        Assert.Same(gameplay, cutScene.cameraController.ActiveCamera);
        Assert.True(gameplay.isActiveAndEnabled);
        Assert.False(second.gameObject.activeSelf);
        Assert.False(props.activeSelf);
        Assert.True(hero.activeSelf);
        Assert.Equal(new[] { cutScene }, ended);
        Assert.Empty(errors);
    }

    [Fact]
    public void AnyKeySkipsTheCutScene()
    {
        cutScene.StartCutScene(new LinearTransformationBlendStrategy(), 0.5f);
        Host.Step(5);

        Host.Press("Jump");
        Host.Step(2);

        Assert.Equal(new[] { cutScene }, ended);
        Assert.Same(gameplay, cutScene.cameraController.ActiveCamera);
        Assert.True(gameplay.isActiveAndEnabled);
        Assert.True(gameplay.transform.position == Vector3.zero);
        Assert.False(props.activeSelf);
        Assert.True(hero.activeSelf);
        Host.Step(30);
        Assert.Single(ended);
        Assert.Same(gameplay, cutScene.cameraController.ActiveCamera);
        Assert.Empty(errors);
    }
}
