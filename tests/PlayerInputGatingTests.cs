/*
 * Reads the hero's motion flags and the camera controller's input flag around each gate: a jump
 * blocker driven by a captured flag, the grapple command, the look settings and the in-game menu.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The player controller gates the hero's motion, camera and whip input by its blockers, and hands the look settings to the camera.</summary>
public class PlayerInputGatingTests : GameStart
{
    [Fact]
    public void BlockersGateTheHerosInputAndTheLookSettingsReachTheCamera()
    {
        EnableGameMechanicsCommandBehaviour noGrapple = null;
        AddToLevel(() =>
        {
            noGrapple = new GameObject("DisableGrapple").AddComponent<EnableGameMechanicsCommandBehaviour>();
            // Only this field is set; executing the command must block whip input.
            Serialized(noGrapple, "_changeGrappleEnabled", true);
        });
        GameState game = StartNewGame();
        Host.Step(60);
        PlayerController player = game.GameplayBehaviour.playerController;
        CharacterMotionSystem motion = Hero.GetComponent<CharacterMotionSystemBehaviour>().CharacterMotionSystem;
        ThirdPersonCameraBehaviour camera = Object.FindObjectOfType<ThirdPersonCameraBehaviour>();
        Assert.Equal((true, true, true, true), (motion.RunEnabled, motion.JumpEnabled, motion.UseInput, camera.ThirdPersonCameraController.UseInput));

        bool carrying = true;
        // The blocker is a predicate read every step, so it blocks jump alone while true, and
        // clearing the flag and stepping once frees jump again.
        player.AddJumpInputBlocker(() => carrying);
        Host.Step();
        Assert.Equal((true, false, true), (motion.RunEnabled, motion.JumpEnabled, motion.UseInput));
        carrying = false;
        Host.Step();
        Assert.True(motion.JumpEnabled);

        Assert.False(player.IsPlayerWhipInputBlocked);
        noGrapple.Execute();
        Assert.True(player.IsPlayerWhipInputBlocked);

        // The look settings reach the camera with no step in between.
        Game.UserSettings.InvertYAxis.CurrentValue = true;
        Game.UserSettings.LookSensitivity.CurrentValue = 2f;
        Assert.True(camera.ThirdPersonCamera.InvertYAxis);
        Assert.Equal(2f, camera.ThirdPersonCameraController.Sensitivity);

        Host.Press("OpenIngameMenu");
        Host.Step(2);
        // The in-game menu turns off all four flags.
        Assert.Equal((false, false, false, false), (motion.RunEnabled, motion.JumpEnabled, motion.UseInput, camera.ThirdPersonCameraController.UseInput));
    }
}
