/*
 * The test first turns the camera away from the hero, then holds the forward axis and checks the
 * animator flags, the turn toward the camera's forward and the distance walked in 30 frames. It
 * then runs and compares the distance, and finally releases the input and watches for a turn in
 * place. The walk and run states are given 1.5 and 5 of forward root motion over the same 30-frame
 * stretch, so the run should cover more than three times the walk.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A held move axis turns the hero toward the camera-relative direction and the walk clip's root motion carries it there; the run button runs, faster; letting go turns in place.</summary>
public class LocomotionTests : HeroTest
{
    [Fact]
    public void AHeldMoveAxisWalksTheHeroRelativeToTheCameraAndRunIsFaster()
    {
        GameState game = StartNewGame();
        RuntimeAnimatorController clips = Hero.GetComponent<Animator>().runtimeAnimatorController;
        Host.RootMotion(clips, "Base Layer.BasedSM.Walking", new Vector3(0f, 0f, 1.5f));
        Host.RootMotion(clips, "Base Layer.BasedSM.Running", new Vector3(0f, 0f, 5f));
        Animator animator = Hero.GetComponent<Animator>();
        Host.Step(30);
        // Holding RotationX for 30 frames turns the camera so that its forward is more than 45
        // degrees away from the hero's facing.
        Host.SetAxis("RotationX", 1f);
        Host.Step(30);
        Host.SetAxis("RotationX", 0f);
        Host.Step(5);
        Vector3 cameraForward = game.ThirdPersonCamera.CameraTransform.forward;
        // The y part is removed so that headings and angles are compared on the ground plane.
        cameraForward.y = 0f;
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(Heading(cameraForward), Heading(Hero.transform.forward))) > 45f);

        Host.SetAxis("MovementZ", 1f);
        Host.Step(2);
        Assert.True(animator.GetBool(MotionSystemConfig.PARAM_INPUT_MOVEMENT));
        Assert.False(animator.GetBool(MotionSystemConfig.PARAM_INPUT_RUN));
        Animate("Base Layer.BasedSM.Walking");
        Host.Step(50);
        // After 50 frames of walking, the hero faces within 5 degrees of the camera's flat
        // forward, even though it started more than 45 degrees away.
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(Heading(cameraForward), Heading(Hero.transform.forward))) < 5f);
        Vector3 start = Hero.transform.position;
        Host.Step(30);
        Vector3 walked = Hero.transform.position - start;
        Assert.Equal(0f, walked.y, 2);
        Assert.True(Vector3.Angle(walked, cameraForward) < 5f);
        // Thirty frames of walking cover 1.5, the walk clip's root motion, on flat ground and
        // along the camera's forward.
        Assert.Equal(1.5f, walked.magnitude, 1);

        Host.SetAxis("Run", 1f);
        Host.Step();
        Assert.True(animator.GetBool(MotionSystemConfig.PARAM_INPUT_RUN));
        Animate("Base Layer.BasedSM.Running");
        start = Hero.transform.position;
        Host.Step(30);
        // With walk at 1.5 and run at 5, more than three times the walked distance (more than 4.5)
        // is expected.
        Assert.True((Hero.transform.position - start).magnitude > 3f * walked.magnitude);

        Host.SetAxis("Run", 0f);
        Host.SetAxis("MovementZ", 0f);
        bool turnedInPlace = false;
        // The turn-in-place flag may be set for only a few frames, so it is OR-ed over 30 frames
        // rather than checked once.
        for (int i = 0; i < 30; i++)
        {
            Host.Step();
            turnedInPlace |= animator.GetBool(MotionSystemConfig.PARAM_INPUT_TURN_IN_PLACE);
        }
        Assert.True(turnedInPlace);
        Assert.False(animator.GetBool(MotionSystemConfig.PARAM_INPUT_MOVEMENT));
        Assert.Empty(UnexpectedErrors());
    }
}
