/*
 * Opens the controls screen from the title menu by way of the options. It checks which of the PC,
 * Xbox and PS4 pictures is active before gamepad input and after it.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The controls screen, opened from the options, shows the PC picture while the keyboard is used and the gamepad picture once a gamepad is.</summary>
public class ControlsTests : GameStart
{
    [Fact]
    public void TheControlsPictureFollowsTheDeviceInUse()
    {
        Launch();
        RunToTitle();
        // Two Downs followed by Select open the options.
        foreach (string action in new[] { "NavigationDown", "NavigationDown", "NavigationSelect" }) { Host.Press(action); Host.Step(3); }
        RunUntil(() => MenuState == StateID.OptionsState);
        Host.Step(30);
        // Four more Downs reach the controls entry.
        for (int i = 0; i < 4; i++) { Host.Press("NavigationDown"); Host.Step(3); }
        Host.Press("NavigationSelect");
        RunUntil(() => MenuState == StateID.ControlsState);
        Host.Step(30);
        Transform window = GameObject.Find("Menu").transform.Find("Controls/Window");
        Assert.True(window.Find("PC").gameObject.activeSelf);
        Assert.False(window.Find("Xbox").gameObject.activeSelf);
        Assert.False(window.Find("PS4").gameObject.activeSelf);

        // A joystick button counts as gamepad use and switches the screen to the Xbox picture.
        Input.PressKey(KeyCode.JoystickButton0);
        Host.Step(3);
        Assert.True(window.Find("Xbox").gameObject.activeSelf);
        Assert.False(window.Find("PC").gameObject.activeSelf);

        Host.Press("NavigationBack");
        RunUntil(() => MenuState == StateID.OptionsState);
    }
}
