using com.ootii.AI.Controllers;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// J122: the legacy motion-controller motions on the level's hero. Their host, the motion controller, is not rebuilt, so the
/// test does its part: it asks a motion whether it starts, starts it, ends its activation frame and updates it, and reads what the motion did.
/// </summary>
public class LegacyMotionTests : GameStart
{
    [Fact]
    public void StealthDetectedPlaysWhileTheKeyIsSetAndCrouchTogglesTheStance()
    {
        MotionController controller = null;
        Dravotec.AV_Origin.ootiiMotionController.StealthDetected detected = null;
        Crouch crouch = null;
        AddToLevel(() =>
        {
            controller = Hero.AddComponent<MotionController>();
            detected = Layered(new Dravotec.AV_Origin.ootiiMotionController.StealthDetected(controller));
            crouch = Layered(new Crouch(controller));
        });
        GameState game = StartNewGame();
        Host.Step(30);
        Assert.False(detected.TestActivate());

        game.TriggerSystem.SetKey("STEALTH_IS_DETECTED", true);
        Assert.True(detected.TestActivate());
        detected.Activate(null);
        Assert.Equal(Dravotec.AV_Origin.ootiiMotionController.StealthDetected.PHASE_DETECTED, controller.GetAnimatorMotionPhase(0));
        detected.UpdateMotion();
        Assert.False(detected.TestActivate());
        game.TriggerSystem.SetKey("STEALTH_IS_DETECTED", false);
        detected.UpdateMotion();
        game.TriggerSystem.SetKey("STEALTH_IS_DETECTED", true);
        Assert.True(detected.TestActivate());

        Assert.False(crouch.TestActivate());
        Host.Press("ToggleCrouch");
        Host.Step();
        Assert.True(crouch.TestActivate());
        crouch.Activate(null);
        Assert.Equal(MotionControllerStance.CROUCH, controller.Stance);
        Assert.Equal(Crouch.PHASE_START, controller.GetAnimatorMotionPhase(0));
        Host.Step();
        Serialized(crouch, "mIsActivatedFrame", false);
        crouch.UpdateMotion();
        Assert.Equal(MotionControllerStance.CROUCH, controller.Stance);
        Host.Press("ToggleCrouch");
        Host.Step();
        crouch.UpdateMotion();
        Assert.Equal(MotionControllerStance.NONE, controller.Stance);
    }

    /// <summary>The motion on the controller's first layer, as the controller's motion list sets it.</summary>
    static T Layered<T>(T motion) where T : MotionControllerMotion
    {
        Serialized(motion, "mMotionLayer", new MotionControllerLayer());
        return motion;
    }
}
