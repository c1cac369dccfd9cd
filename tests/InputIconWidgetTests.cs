/*
 * Runs the game to the title, places an icon set with a 64×32 keyboard texture and a 32×32 pad
 * texture for "Interact", and checks the static IMGUI icon button in both device modes.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The IMGUI icon button shows the current device's icon for its action, and its action's press clicks it and is eaten.</summary>
public class InputIconWidgetTests : GameStart
{
    [Fact]
    public void IconButtonShowsTheDevicesIconAndItsActionClicksIt()
    {
        Launch();
        RunToTitle();
        Texture2D key = new Texture2D(64, 32, TextureFormat.ARGB32, false), pad = new Texture2D(32, 32, TextureFormat.ARGB32, false);
        Host.Build(() =>
        {
            InputIcons icons = Place<InputIcons>("InputIcons", i =>
            {
                i.keyboardIcons = new List<InputIcons.InputIcon> { new InputIcons.InputIcon { actionName = "Interact", icon = key } };
                i.defaultJoystickIcons = new List<InputIcons.InputIcon> { new InputIcons.InputIcon { actionName = "Interact", icon = pad } };
                i.joystickIcons = new List<InputIcons.JoystickInputIcon>();
            });
            Place<InputIconButton>("IconButtons", b => b.inputIcons = icons);
        });
        Host.Step();
        InputCacher.GetButtonDown("Interact");
        // Button is an IMGUI call that reads Event.current, so a repaint event is set before each
        // call.
        Event repaint = new Event { type = EventType.Repaint };
        GUIStyle style = new GUIStyle();
        Rect area = new Rect(0f, 0f, 200f, 40f);

        Assert.Same(key, InputIconButton.icons.GetIconByActionName("Interact"));
        // The keyboard width is kept for the end: the pad icon is half as wide, so the same label
        // must measure narrower.
        float keyWidth = InputIconButton.CalcWidth(40f, "Open", style, "Interact");
        Event.current = repaint;
        Assert.False(InputIconButton.Button(area, "Open", style, "Interact"));
        Host.Press("Interact");
        Host.Step();
        Event.current = repaint;
        Assert.True(InputIconButton.Button(area, "Open", style, "Interact"));
        // After Button reports the click, GetButtonDown returns false, which shows the press was
        // consumed.
        Assert.False(InputCacher.GetButtonDown("Interact"));

        // A named joystick is reported before the button press, and the pad's icon then comes from
        // the default joystick list.
        Input.SetJoystickNames("Gamepad");
        Input.PressKey(KeyCode.JoystickButton0);
        Host.Step(2);
        Assert.Same(pad, InputIconButton.icons.GetIconByActionName("Interact"));
        Assert.True(InputIconButton.CalcWidth(40f, "Open", style, "Interact") < keyWidth);
    }
}
