/*
 * Opens the title's gamma screen, presses right twice and checks that the stored setting and the
 * menu camera's gamma effect both move from 1 to 1.1, then that selecting moves on to press start.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The gamma screen's slider follows left and right and sets UserSettings.Gamma, which the camera's gamma correction applies.</summary>
public class GammaTests : GameStart
{
    [Fact]
    public void TheGammaScreenChangesTheCamerasGamma()
    {
        Launch();
        RunToTitle();
        Colorful.BrightnessContrastGamma effect = GameObject.Find("MenuCamera").GetComponent<Colorful.BrightnessContrastGamma>();
        Assert.Equal(1f, effect.Gamma);

        // The menu sub-state machine is set straight to the gamma state; the 30 steps let the
        // screen open before input is sent.
        Game.MenuState.MenuSubStateMachine.SetState(StateID.IntroGammaAdjustmentState);
        Host.Step(30);
        Host.Press("NavigationRight");
        Host.Step(5);
        Host.Press("NavigationRight");
        Host.Step(5);
        // From the 1.0 asserted earlier, two presses landing on 1.1 means each press adds 0.05;
        // the comparison holds to three decimal places.
        Assert.Equal(1.1f, Game.UserSettings.Gamma.CurrentValue, 3);
        Assert.Equal(1.1f, effect.Gamma, 3);

        Host.Press("NavigationSelect");
        RunUntil(() => MenuState == StateID.IntroPressStartState);
    }
}
