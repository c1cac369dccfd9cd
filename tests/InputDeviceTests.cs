/*
 * Runs the game to the title, then builds a sprite manager with one "Interact" entry that holds a
 * keyboard, an Xbox and a PlayStation sprite, plus an image that looks that entry up by name. The
 * tests switch input with a joystick button and back with a mouse axis or a key, and check the
 * cursor lock, cursor visibility, the chosen sprite and the change events.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A gamepad press switches the game to gamepad input, locks and hides the cursor and shows the pad's button image; moving the mouse switches back.</summary>
public class InputDeviceTests : GameStart
{
    [Fact]
    public void GamepadAndMouseInputSwitchTheCursorAndTheButtonImage()
    {
        Launch();
        RunToTitle();
        // The sprites are named only so that a failed assert tells them apart.
        Sprite key = new Sprite { name = "E" }, pad = new Sprite { name = "A" }, playstation = new Sprite { name = "Cross" };
        Image icon = null;
        Host.Build(() =>
        {
            PlatformSpecificObjectManager.PlatformBasedSprites interact = new PlatformSpecificObjectManager.PlatformBasedSprites();
            Serialized(interact, "_name", "Interact");
            Serialized(interact, "_mouseKeyboard", new[] { key });
            Serialized(interact, "_xbox", new[] { pad });
            Serialized(interact, "_playstation", new[] { playstation });
            // The image's PlaformBasedImage finds its sprites through "_spriteName", which matches
            // the entry's "_name".
            Place<PlatformSpecificObjectManager>("PlatformSpecificObjects", m => Serialized(m, "_platformBasedSprites", new[] { interact }));
            icon = Place<Image>("InteractIcon", i => Serialized(i.gameObject.AddComponent<PlaformBasedImage>(), "_spriteName", "Interact"));
        });
        List<InputController.EInputState> changes = new List<InputController.EInputState>();
        // Each change event's new state is recorded, so the final assert checks both the order and
        // that each switch raised exactly one event.
        Game.inputController.InputControlChangedEvent += (sender, e) => changes.Add(e.NewInputState);
        Host.Step(2);
        Assert.Same(key, icon.sprite);
        Assert.True(Cursor.visible);

        Input.PressKey(KeyCode.JoystickButton0);
        Host.Step(2);
        Assert.True(InputController.GamePadActive);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Assert.Same(pad, icon.sprite);

        // A mouse axis movement alone, with no key or button, is enough to switch back to mouse
        // and keyboard.
        Input.SetAxis("Mouse X", 0.4f);
        Host.Step(2);
        Assert.False(InputController.GamePadActive);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Assert.Same(key, icon.sprite);
        Assert.Equal(new[] { InputController.EInputState.GamePad, InputController.EInputState.MouseKeyboard }, changes);
    }

    [Fact]
    public void AKeyPressSwitchesBackFromTheGamepad()
    {
        Launch();
        RunToTitle();
        Input.PressKey(KeyCode.JoystickButton0);
        Host.Step(2);
        Assert.True(InputController.GamePadActive);

        // A plain keyboard key switches back as well and shows the cursor again.
        Input.PressKey(KeyCode.A);
        Host.Step(2);
        Assert.False(InputController.GamePadActive);
        Assert.True(Cursor.visible);
    }
}
