/*
 * Checks spawning on a controller whose spawn point list starts empty and that is given a parent
 * object with three spawn point children at x 0, 5 and 10. Four crates are spawned in turn: the
 * first three must land on the three points in any order, and the fourth must keep its own
 * position.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>§19 spawning: a spawn controller places objects on its free points and spawns nothing once none is left.</summary>
public class SpawningTests : TestScene
{
    [Fact]
    public void ControllerSpawnsOnFreePointsUntilNoneIsLeft()
    {
        SpawnController controller = null;
        Host.Build(() =>
        {
            GameObject points = new GameObject("SpawnPoints");
            for (int i = 0; i < 3; i++)
            {
                SpawnPoint point = new GameObject("Point" + i).AddComponent<IDSpawnPoint>();
                point.transform.parent = points.transform;
                point.transform.position = new Vector3(i * 5f, 0f, 0f);
            }
            // The point list starts empty, so the spawn points the test later expects can only
            // come from the children of the object given as the auto-add base.
            controller = Place<SpawnController>("Spawner", c =>
            {
                c.spawnPoints = new List<SpawnPoint>();
                c.autoAddSpawnPointBase = points;
            });
        });

        RandomEqualSpawnDistribution distribution = new RandomEqualSpawnDistribution(7);
        var placed = new List<Vector3>();
        for (int i = 0; i < 4; i++)
        {
            Spawnable crate = Place<Spawnable>("Crate" + i, s => s.transform.position = Vector3.up);
            controller.SpawnObject(crate, distribution);
            placed.Add(crate.transform.position);
        }

        Assert.Equal(new[] { 0f, 5f, 10f }, placed.Take(3).Select(p => p.x).OrderBy(x => x));
        // Only three points exist, so the fourth crate must stay at the Vector3.up it was placed
        // at.
        Assert.Equal(Vector3.up, placed[3]);
    }
}
