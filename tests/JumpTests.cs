using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>J53: the jump button starts a jump; at take-off the arc the hero will fly is predicted, and a hangable ledge on it picks the hang animation, whichever way the hero faces; the hero then flies the arc.</summary>
public class JumpTests : HeroTest
{
    [Fact]
    public void AJumpAtALedgePredictsTheHangAndFliesTheArc()
    {
        AddToLevel(() =>
        {
            GameObject ledge = new GameObject("Ledge");
            ledge.layer = 9;
            ledge.transform.position = new Vector3(2.5f, 2.2f, 0f);
            ledge.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            ledge.AddComponent<HangableBehaviour>();
        });
        GameState game = StartNewGame();
        Animator animator = Hero.GetComponent<Animator>();
        Host.Step(30);
        Hero.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Host.Step();

        Host.Press("Jump");
        Host.Step();
        Assert.True(animator.GetBool(MotionSystemConfig.PARAM_INPUT_ACTIVATE));
        Hero.GetComponent<Animator>().Play(Animator.StringToHash("Base Layer.NonBasedSM.StartJumpL"), 0, 0f);
        Host.Step();
        Assert.True(game.MainCharacterMotionSystem.JumpMotionState.IsActive);
        Assert.Equal(1, animator.integers[MotionSystemConfig.PARAM_JUMP_DETECT_TYPE]);
        Assert.Equal(1, animator.integers[MotionSystemConfig.PARAM_JUMP_HIT_ANGLE]);

        Vector3 start = Hero.transform.position;
        Host.Step(6);
        Vector3 flown = Hero.transform.position - start;
        Assert.True(flown.x > 0.8f);
        Assert.True(flown.y > 0.3f);
        Assert.Equal(0f, flown.z, 2);
        Assert.Empty(errors.FindAll(e => !e.StartsWith("Failed to")));
    }
}
