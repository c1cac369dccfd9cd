/*
 * Measures the third-person camera by its offset from a pivot 1.5 units above the hero. At rest
 * the offset is 3.5 long. Held yaw must turn its heading by 50 to 80 degrees at the same height
 * and distance, with the camera still facing the pivot. Pitch must shift the height by over half a
 * unit. Entering the car moves the hero there and sets the distance to 6, and exiting restores
 * both.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The level's third-person camera orbits the hero with yaw and pitch input, and a higher-priority camera state (the vehicle's) sets its distance while it is active.</summary>
public class OrbitCameraTests : GameStart
{
    Transform camera;

    Vector3 FromPivot { get { return camera.position - (Hero.transform.position + new Vector3(0f, 1.5f, 0f)); } }

    void Play()
    {
        camera = StartNewGame().ThirdPersonCamera.CameraTransform;
        Host.Step(30);
    }

    [Fact]
    public void YawAndPitchInputTurnTheCameraAroundTheHero()
    {
        Play();
        Vector3 start = FromPivot;
        Assert.Equal(3.5f, start.magnitude, 1);

        Host.SetAxis("RotationX", 1f);
        Host.Step(30);
        Host.SetAxis("RotationX", 0f);
        Host.Step(10);
        Assert.InRange(Mathf.DeltaAngle(Heading(start), Heading(FromPivot)), 50f, 80f);
        Assert.Equal(start.y, FromPivot.y, 1);
        Assert.Equal(3.5f, FromPivot.magnitude, 1);
        // An angle under one degree means the camera still looks back at the pivot.
        Assert.True(Vector3.Angle(camera.forward, -FromPivot) < 1f);

        Host.SetAxis("RotationY", 1f);
        Host.Step(30);
        Host.SetAxis("RotationY", 0f);
        Host.Step(10);
        Assert.True(Mathf.Abs(FromPivot.y - start.y) > 0.5f);
        Assert.Equal(3.5f, FromPivot.magnitude, 1);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void InAVehicleTheVehicleStateSetsTheDistance()
    {
        Play();
        EnterVehicleCommandBehaviour enter = null;
        ExitVehicleCommandBehaviour exit = null;
        Host.Build(() =>
        {
            SplineVehicleBehaviour car = Place<SplineVehicleBehaviour>("Car", v =>
            {
                v.transform.position = new Vector3(4f, 0f, 0f);
                Serialized(v, "_vehicleType", SplineVehicleBehaviour.EVehicleType.Car);
                // The mount is the car's own transform at (4, 0, 0), where the hero is expected
                // after entering.
                Serialized(v, "_vehicleMountPosition", v.transform);
                // A new object sits at the origin, which is where the hero must stand after
                // exiting.
                Serialized(v, "_vehicleExitPosition", new GameObject("CarExit").transform);
            });
            enter = Place<EnterVehicleCommandBehaviour>("EnterCar", c => Serialized(c, "_vehicle", car));
            exit = Place<ExitVehicleCommandBehaviour>("ExitCar");
        });
        Host.Step();

        enter.Execute();
        Host.Step(60);
        Assert.Equal(new Vector3(4f, 0f, 0f), Hero.transform.position);
        Assert.Equal(6f, FromPivot.magnitude, 1);

        exit.Execute();
        Host.Step(60);
        Assert.Equal(Vector3.zero, Hero.transform.position);
        Assert.Equal(3.5f, FromPivot.magnitude, 1);
        Assert.Empty(UnexpectedErrors());
    }
}
