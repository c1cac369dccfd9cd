/*
 * Drives one scripted route through the pause menu with simulated presses, each followed by a few
 * stepped frames, and checks the camera's effect components after each stretch of the route. The
 * effects sit on a camera object built in code. The last assert reads the user settings stored in
 * PlayerPrefs back as JSON, so it checks that the anti-aliasing change was saved as well as
 * applied.
 */
using Dravotec.AV_Origin;
using ScionEngine;
using Smaa;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>In the level: the pause menu's options change anti-aliasing and image effects, which the camera's post-processing settings apply to SMAA, SSAO Pro and Scion's depth of field; Back returns to the pause menu.</summary>
public class PostProcessingTests : GameStart
{
    [Fact]
    public void ThePauseMenusVideoOptionsReachTheCameraEffects()
    {
        GameState game = StartNewGame();
        Host.Step(60);
        Camera camera = Place<Camera>("Camera_Effects", c =>
        {
            c.gameObject.AddComponent<SMAA>();
            c.gameObject.AddComponent<SSAOPro>();
            c.gameObject.AddComponent<ScionPostProcess>();
            c.gameObject.AddComponent<PostProcessingSettingsBehaviour>();
        });
        // Two frames let the settings behaviour apply its values before the baseline is read: SMAA
        // on at Ultra, SSAO at Medium samples, depth of field on.
        Host.Step(2);
        SMAA smaa = camera.GetComponent<SMAA>();
        SSAOPro ssao = camera.GetComponent<SSAOPro>();
        ScionPostProcess scion = camera.GetComponent<ScionPostProcess>();
        Assert.True(smaa.enabled);
        Assert.Equal(QualityPreset.Ultra, smaa.Quality);
        Assert.Equal(SSAOPro.SampleCount.Medium, ssao.Samples);
        Assert.True(scion.depthOfField);

        Host.Press("OpenIngameMenu");
        Host.Step(30);
        foreach (string action in new[] { "NavigationDown", "NavigationDown", "NavigationSelect" }) { Host.Press(action); Host.Step(3); }
        Host.Step(30);
        Assert.Equal((int)EInGameMenuState.Options, PauseMenuState(game));
        // Three frames follow each press so the menu handles one input at a time; the route as a
        // whole leaves depth of field off and SSAO disabled at VeryLow samples.
        foreach (string action in new[] { "NavigationDown", "NavigationDown", "NavigationSelect", "NavigationDown", "NavigationDown", "NavigationDown", "NavigationDown", "NavigationLeft", "NavigationLeft" })
        {
            Host.Press(action);
            Host.Step(3);
        }
        Assert.False(scion.depthOfField);
        Assert.False(ssao.enabled);
        Assert.Equal(SSAOPro.SampleCount.VeryLow, ssao.Samples);
        foreach (string action in new[] { "NavigationDown", "NavigationLeft", "NavigationLeft", "NavigationLeft", "NavigationLeft" }) { Host.Press(action); Host.Step(3); }
        Assert.False(smaa.enabled);

        Host.Press("NavigationBack");
        Host.Step(3);
        Host.Press("NavigationBack");
        Host.Step(30);
        Assert.Equal((int)EInGameMenuState.Landing, PauseMenuState(game));
        Assert.Equal((int)EOff4QualitySetting.Off, JsonUtility.FromJson<UserSettingsTO>(PlayerPrefs.GetString("AVUserSettings")).AntiAliasing);
    }

    /// <summary>
    /// The cast throws if the game's current sub-state is not the in-game menu state.
    /// </summary>
    static int PauseMenuState(GameState game) { return ((InGameMenuState)game.SubStateMachine.CurrentState).MenuSubStateMachine.CurrentState.ID; }
}
