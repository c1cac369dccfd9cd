/*
 * Registers three tour shots in the order 3, 1, 2, each lasting one second and moving 6 units
 * along z, and records the events the tour raises. The first test shows the shots playing sorted
 * by ID with only the current shot's camera enabled, each shot put back at its start once it ends,
 * and the tour looping back to shot 1. The second shows a tour without looping raising its done
 * event once and switching every camera off.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A camera tour plays its registered shots in ID order, each camera on only for its shot, and loops or ends.</summary>
public class CameraTourTests : TestScene
{
    TourController tour;
    readonly Dictionary<int, TourCameraController> shots = new Dictionary<int, TourCameraController>();
    readonly List<int> played = new List<int>();
    int done;

    void BuildTour(bool loop)
    {
        Host.Build(() =>
        {
            tour = Place<TourController>("Tour", t => t.Loop = loop);
            // Creating the shots out of ID order is what shows that the playing order comes from
            // ID.
            foreach (int id in new[] { 3, 1, 2 })
            {
                GameObject shot = new GameObject("Shot" + id);
                shot.transform.position = new Vector3(id * 10f, 0f, 0f);
                shot.AddComponent<Camera>();
                TourCameraController controller = shot.AddComponent<TourCameraController>();
                controller.ID = id;
                controller.LifeTimeInSeconds = 1;
                controller.MoveVector = new Vector3(0f, 0f, 6f);
                controller.tourController = tour;
                controller.cam = shot.AddComponent<CameraBehaviour>();
                shots[id] = controller;
            }
        });
        // played gets the ID of each shot the tour moves to, and done counts how many times the
        // tour ends.
        tour.tourProgressedEvent += t => played.Add(t.CurrentCamera.ID);
        tour.tourDoneEvent += t => done++;
        Host.Step();
    }

    bool On(int id) { return shots[id].GetComponent<Camera>().enabled; }

    [Fact]
    public void ShotsPlayInIdOrderAndTheTourLoops()
    {
        BuildTour(true);
        Assert.False(On(1) || On(2) || On(3));

        tour.StartTour();
        Host.Step(15);
        Assert.Equal(new[] { 1 }, played);
        Assert.True(On(1) && !On(2) && !On(3));
        // Part-way through shot 1, its camera has moved partly along its 6-unit z path.
        Assert.InRange(shots[1].transform.position.z, 2f, 4f);
        Assert.True(tour.InProgress);

        Host.Step(30);
        Assert.Equal(new[] { 1, 2 }, played);
        // Once shot 1 ends, it is back exactly at its start (10, 0, 0) and shot 2's camera has
        // taken over.
        Assert.True(shots[1].transform.position == new Vector3(10f, 0f, 0f));
        Assert.True(!On(1) && On(2));

        Host.Step(60);
        // After shot 3 the loop restarts at shot 1, and done stays 0 because a looping tour does
        // not end.
        Assert.Equal(new[] { 1, 2, 3, 1 }, played);
        Assert.Same(shots[1], tour.CurrentCamera);
        Assert.Equal(0, done);
        Assert.Empty(errors);
    }

    [Fact]
    public void ATourWithoutLoopEndsAfterItsLastShot()
    {
        BuildTour(false);
        tour.StartTour();
        Host.Step(100);

        Assert.Equal(new[] { 1, 2, 3 }, played);
        Assert.Equal(1, done);
        Assert.False(tour.InProgress);
        Assert.Null(tour.CurrentCamera);
        Assert.False(On(1) || On(2) || On(3));
        // The last shot is reset to its start (30, 0, 0) as well, even though no shot follows it.
        Assert.True(shots[3].transform.position == new Vector3(30f, 0f, 0f));
        Assert.Empty(errors);
    }
}
