/*
 * Three tests each start a new game and step fixed frame counts, sampling the camera, the fader or
 * the title card between steps. The shake and fade tests build their command objects in code after
 * gameplay begins, while the title test uses the level's own LevelTitle object. The frame counts
 * are the timing points the asserts rely on.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Screen shake, screen fades, the level title card: what the player sees on screen in the level.</summary>
public class ScreenEffectsTests : GameStart
{
    [Fact]
    public void AShakeCommandShakesTheCameraForItsDurationThenSettles()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        Transform camera = null;
        ShakeScreenCommandBehaviour command = null;
        Host.Build(() =>
        {
            camera = new GameObject("CameraShake").transform;
            camera.SetParent(game.ThirdPersonCamera.Camera.transform, false);
            ScreenShakeBehaviour shake = camera.gameObject.AddComponent<ScreenShakeBehaviour>();
            // The per-axis and three-axis shake settings types are non-public nested types, so
            // they are created with Activator and filled through Serialized.
            System.Type layer = typeof(ScreenShakeBehaviour).GetNestedType("ShakeSettingsVector3", System.Reflection.BindingFlags.NonPublic);
            System.Type axis = typeof(ScreenShakeBehaviour).GetNestedType("ShakeSettings", System.Reflection.BindingFlags.NonPublic);
            object settings = System.Activator.CreateInstance(layer, true);
            float seed = 0f;
            foreach (string field in new[] { "_xSettings", "_ySettings", "_zSettings" })
            {
                object axisSettings = System.Activator.CreateInstance(axis, true);
                // seed += 10.5 adds before the value is used, giving the x, y and z axes the seeds
                // 10.5, 21 and 31.5.
                Serialized(axisSettings, "_seed", seed += 10.5f);
                Serialized(settings, field, axisSettings);
            }
            System.Array layers = System.Array.CreateInstance(layer, 1);
            layers.SetValue(settings, 0);
            Serialized(shake, "_shakeSettings", layers);
            command = new GameObject("Shake").AddComponent<ShakeScreenCommandBehaviour>();
        });
        Host.Step();
        Vector3 rest = camera.localPosition;

        command.Execute();
        List<float> offsets = new List<float>();
        for (int frame = 0; frame < 40; frame++)
        {
            Host.Step();
            offsets.Add((camera.localPosition - rest).magnitude);
        }
        Assert.True(game.ScreenShakeSystem.Intensity > 0f);
        Assert.Contains(offsets, offset => offset > 0.01f);
        // The bound allows at most 0.1 on each of the three axes: √3 × 0.1 ≈ 0.173, plus 1e-4 for
        // float error.
        Assert.True(offsets.TrueForAll(offset => offset <= Mathf.Sqrt(3f) * 0.1f + 1e-4f));

        Host.Step(30);
        Assert.Equal(0f, game.ScreenShakeSystem.Intensity);
        // Exact equality shows the camera returns to its rest position, not just near it.
        Assert.Equal(rest, camera.localPosition);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void AFadeOutInRunsItsCommandsAtBlackThenFadesBackIn()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        Fader fader = game.GameplayBehaviour.fadeBehaviour.Fader;
        FadeOutInCommandBehaviour fade = null;
        Host.Build(() =>
        {
            fade = new GameObject("Fade").AddComponent<FadeOutInCommandBehaviour>();
            Serialized(fade, "_halfWayCommands", new List<CommandBehaviour> { SetKey("FADED") });
        });
        Host.Step();

        fade.Execute();
        Host.Step(8);
        // Eight frames in, the screen is partly dark and the half-way commands have not yet run;
        // by frame 16 FADED is set, and after 36 the fade has cleared to alpha 0.
        Assert.True(fader.Alpha > 0.3f && fader.Alpha < 1f);
        Assert.False(game.TriggerSystem.IsKeySet("FADED"));
        Host.Step(8);
        Assert.True(game.TriggerSystem.IsKeySet("FADED"));
        Host.Step(20);
        Assert.False(fader.IsFading);
        Assert.Equal(0f, fader.Alpha);
    }

    [Fact]
    public void TheLevelTitleShowsTwoSecondsIntoGameplayThenFades()
    {
        StartNewGame();
        CanvasGroup card = GameObject.Find("LevelTitle").transform.Find("Card").GetComponent<CanvasGroup>();
        Host.Step(30);
        Assert.Contains("Level 1", Start.GameScenes.ScreenTexts());
        // Thirty frames in, the title text exists but its card is fully transparent; the card
        // reaches alpha 1 by frame 105 and the text is gone by frame 240.
        Assert.Equal(0f, card.alpha);
        Host.Step(75);
        Assert.Equal(1f, card.alpha);
        Host.Step(135);
        Assert.DoesNotContain("Level 1", Start.GameScenes.ScreenTexts());
    }
}
