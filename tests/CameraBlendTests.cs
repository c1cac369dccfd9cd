/*
 * Starts a game and adds a shot camera, a focus point and a black-bars view under the HUD. It then
 * executes a blend command that takes one second to move in, one to hold and one to move back.
 * Checks during each phase show the gameplay camera moving to the shot and taking its field of
 * view, the bars scaling in while player input is blocked, and everything being restored once the
 * blend ends.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A blend command moves the level's camera to a shot and back, with the black bars in and out, input blocked and the camera turned to its focus point.</summary>
public class CameraBlendTests : GameStart
{
    [Fact]
    public void BlendCommandShowsTheShotWithBlackBarsThenReturns()
    {
        GameState game = StartNewGame();
        Host.Step(30);
        Transform camera = game.ThirdPersonCamera.CameraTransform;
        Vector3 gameplayPose = camera.position;
        Camera shot = null;
        Transform statue = null;
        Transform[] bars = null;
        CanvasGroup barsFade = null;
        BlendCameraCommandBehaviour showStatue = null;
        Host.Build(() =>
        {
            shot = Place<Camera>("ShotCamera", c => { c.transform.position = new Vector3(0f, 3f, 8f); c.fieldOfView = 40f; });
            statue = new GameObject("Statue").transform;
            statue.position = new Vector3(3f, 1f, 0f);
            showStatue = Place<BlendCameraCommandBehaviour>("ShowStatue", c =>
            {
                Serialized(c, "_toCamera", shot);
                Serialized(c, "_focusPoint", statue);
                Serialized(c, "_smoothCameraTransition", false);
                Serialized(c, "_transitionToTime", 1f);
                Serialized(c, "_displayTime", 1f);
                Serialized(c, "_transitionFromTime", 1f);
            });
            Transform hud = GameObject.Find("HUD").transform;
            BlackBarsViewBehaviour view = Place<BlackBarsViewBehaviour>("BlackBars", v => v.transform.SetParent(hud));
            bars = new[] { new GameObject("Top").transform, new GameObject("Bottom").transform };
            foreach (Transform bar in bars) bar.SetParent(view.transform);
            barsFade = view.gameObject.AddComponent<CanvasGroup>();
            Serialized(view, "_barTransforms", bars);
            Serialized(view, "_blackbarsFadeout", barsFade);
        });
        Host.Step();
        Assert.False(bars[0].gameObject.activeSelf);

        showStatue.Execute();
        Host.Step(15);
        // Part-way through the move in, the camera must be at least 1 unit from the shot and at
        // least 1 unit closer to it than where it started.
        Assert.InRange(Vector3.Distance(camera.position, shot.transform.position), 1f, Vector3.Distance(gameplayPose, shot.transform.position) - 1f);
        Assert.True(bars[0].gameObject.activeSelf && bars[1].gameObject.activeSelf);
        Assert.InRange(bars[0].localScale.y, 0.2f, 0.8f);
        Assert.True(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);

        Host.Step(20);
        Assert.True(Vector3.Distance(camera.position, shot.transform.position) < 0.01f);
        Assert.Equal(40f, game.ThirdPersonCamera.Camera.fieldOfView, 1);
        // The shot camera was given no rotation, so facing the statue within 1 degree shows that
        // the camera's direction comes from _focusPoint.
        Assert.True(Vector3.Angle(camera.forward, statue.position - camera.position) < 1f);
        Assert.Equal(1f, bars[0].localScale.y, 2);
        Assert.Equal(0f, barsFade.alpha, 2);

        Host.Step(80);
        Assert.True(Vector3.Distance(camera.position, gameplayPose) < 0.01f);
        // The gameplay camera's field of view of 60 is back in place of the shot's 40, and player
        // input is unblocked.
        Assert.Equal(60f, game.ThirdPersonCamera.Camera.fieldOfView, 1);
        Assert.False(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        // The bars deactivate and the fade returns to 1 only some frames after the camera is back,
        // so a further 50 frames are stepped.
        Host.Step(50);
        Assert.False(bars[0].gameObject.activeSelf);
        Assert.Equal(1f, barsFade.alpha, 2);
        Assert.Empty(UnexpectedErrors());
    }
}
