/*
 * Checks crouching through four signals: the animator flag, the crouch motion state, the character
 * controller's height and an IsCrouched condition placed in the level. A first toggle crouches the
 * hero. A second toggle under a ceiling slab built overhead is refused. Once the slab is
 * destroyed, a third toggle stands the hero back up.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The crouch button crouches the hero on a shorter controller; under a low ceiling the press to stand is refused.</summary>
public class CrouchTests : HeroTest
{
    [Fact]
    public void CrouchLowersTheControllerAndStandingIsRefusedUnderALowCeiling()
    {
        IsCrouchedConditionBehaviour crouched = null;
        AddToLevel(() => crouched = new GameObject("IsCrouched").AddComponent<IsCrouchedConditionBehaviour>());
        GameState game = StartNewGame();
        Host.Step(30);
        CharacterController controller = Hero.GetComponent<CharacterController>();
        Animator animator = Hero.GetComponent<Animator>();
        // Standing height is read before crouching, so the final check can confirm it is restored
        // exactly.
        float height = controller.height;

        Host.Press("ToggleCrouch");
        Host.Step();
        Assert.True(animator.GetBool(MotionSystemConfig.PARAM_IS_CROUCHING));
        Animate("Base Layer.BasedSM.CrouchIdle");
        Assert.True(game.MainCharacterMotionSystem.CrouchMotionState.IsActive);
        // Crouching scales the controller to 65% of its standing height; for example, a 2.0
        // controller becomes 1.3.
        Assert.Equal(height * 0.65f, controller.height, 3);
        Assert.True(crouched.Passes);

        GameObject ceiling = null;
        Host.Build(() =>
        {
            ceiling = new GameObject("LowCeiling");
            // A 3 by 3 slab, 0.2 thick and centred 1.8 above the origin, is built between frames
            // to act as the ceiling for the refused press.
            ceiling.transform.position = new Vector3(0f, 1.8f, 0f);
            ceiling.AddComponent<BoxCollider>().size = new Vector3(3f, 0.2f, 3f);
        });
        Host.Step();
        Host.Press("ToggleCrouch");
        Host.Step();
        Assert.True(animator.GetBool(MotionSystemConfig.PARAM_IS_CROUCHING));

        Object.Destroy(ceiling);
        Host.Step();
        Host.Press("ToggleCrouch");
        Host.Step();
        Assert.False(animator.GetBool(MotionSystemConfig.PARAM_IS_CROUCHING));
        Animate("Base Layer.BasedSM.Idle");
        Assert.False(game.MainCharacterMotionSystem.CrouchMotionState.IsActive);
        Assert.Equal(height, controller.height, 3);
        Assert.False(crouched.Passes);
        Assert.Empty(UnexpectedErrors());
    }
}
