using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The jump button starts a jump; at take-off the arc the hero will fly is predicted, and a hangable ledge on
/// it picks the hang animation, whichever way the hero faces. The hero flies the arc, catches the ledge in the air and
/// hangs under it; the shimmy clips carry it along the ledge; the climb button, with room above, climbs it onto the top.
/// </summary>
public class JumpHangTests : HeroTest
{
    GameState game;
    Animator animator;

    /// <summary>A ledge 2.2 m high and 2.5 m along the world's x axis, with a platform behind it, and the hero facing it, at the take-off of a jump.</summary>
    void JumpAtALedge()
    {
        AddToLevel(() =>
        {
            GameObject ledge = new GameObject("Ledge");
            ledge.layer = 9;
            ledge.transform.position = new Vector3(2.5f, 2.2f, 0f);
            ledge.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            Serialized(ledge.AddComponent<HangableBehaviour>(), "_hangWidth", 4f);
            GameObject platform = new GameObject("Platform");
            platform.transform.position = new Vector3(4f, 1.1f, 0f);
            platform.AddComponent<BoxCollider>().size = new Vector3(3f, 2.2f, 4f);
        });
        game = StartNewGame();
        animator = Hero.GetComponent<Animator>();
        Host.Step(30);
        Hero.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Host.Step();

        Host.Press("Jump");
        Host.Step();
        Assert.True(animator.GetBool(MotionSystemConfig.PARAM_INPUT_ACTIVATE));
        animator.Play(Animator.StringToHash("Base Layer.NonBasedSM.StartJumpL"), 0, 0f);
        Host.Step();
    }

    [Fact]
    public void AJumpAtALedgePredictsTheHangAndFliesTheArc()
    {
        JumpAtALedge();
        Assert.True(game.MainCharacterMotionSystem.JumpMotionState.IsActive);
        Assert.Equal(1, animator.integers[MotionSystemConfig.PARAM_JUMP_DETECT_TYPE]);
        Assert.Equal(1, animator.integers[MotionSystemConfig.PARAM_JUMP_HIT_ANGLE]);

        Vector3 start = Hero.transform.position;
        Host.Step(4);
        Vector3 flown = Hero.transform.position - start;
        Assert.True(flown.x > 0.6f);
        Assert.True(flown.y > 0.2f);
        Assert.Equal(0f, flown.z, 2);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void AJumpAtALedgeHangsShimmyMovesAlongItAndClimbEndsOnTop()
    {
        JumpAtALedge();
        RuntimeAnimatorController clips = animator.runtimeAnimatorController;
        Host.RootMotion(clips, "Base Layer.HangSM.HangRightSlow", new Vector3(1.5f, 0f, 0f));
        Host.RootMotion(clips, "Base Layer.HangSM.HangClimbUp", new Vector3(0f, 6f, 3f));
        for (int frame = 0; !animator.GetBool(MotionSystemConfig.PARAM_HANG_ATTACH_AIR); frame++)
        {
            Assert.True(frame < 30, "the hero never caught the ledge");
            Host.Step();
        }
        Animate("Base Layer.HangSM.HangHitStraightForceHangMiddle");
        Assert.True(game.MainCharacterMotionSystem.HangMotionState.IsActive);
        Assert.True(Vector3.Distance(new Vector3(2f, 0.2f, 0f), Hero.transform.position) < 0.05f);
        Assert.Equal(90f, Hero.transform.eulerAngles.y, 1);

        Animate("Base Layer.HangSM.HangIdle");
        Animate("Base Layer.HangSM.HangRightSlow");
        Animate("Base Layer.HangSM.HangIdle");
        Assert.Equal(-0.5f, Hero.transform.position.z, 1);
        Assert.Equal(2f, Hero.transform.position.x, 1);
        Assert.True(game.MainCharacterMotionSystem.HangMotionState.IsActive);

        Host.Press("HangClimbUp");
        Host.Step();
        Assert.True(animator.GetBool(MotionSystemConfig.PARAM_INPUT_ACTIVATE));
        Animate("Base Layer.HangSM.HangClimbUp");
        Animate("Base Layer.BasedSM.Idle");
        Assert.False(game.MainCharacterMotionSystem.HangMotionState.IsActive);
        Assert.Equal(2.2f, Hero.transform.position.y, 1);
        Assert.True(Hero.transform.position.x > 2.4f);
        Assert.Empty(UnexpectedErrors());
    }
}
