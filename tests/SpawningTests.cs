using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>§19 spawning: a spawn controller places objects on its free points and spawns nothing once none is left; the floating plankton grid keeps one set of objects around its centre.</summary>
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
        Assert.Equal(Vector3.up, placed[3]);
    }

    [Fact]
    public void PlanktonGridFollowsItsCentreAndIsSpawnedOnce()
    {
        GameObject speck = Host.RegisterPrefab("Speck", () =>
        {
            GameObject cell = new GameObject("Speck");
            new GameObject("Mote").AddComponent<FloatAnimationTargetBehaviour>().transform.parent = cell.transform;
            return cell;
        });
        GameObject root = Host.RegisterPrefab("PlanktonRoot", () => new GameObject("PlanktonRoot"));
        InfiniteSpawnBehaviour spawner = null;
        DistributedFloatAnimationController floating = null;
        Host.Build(() =>
        {
            spawner = Place<InfiniteSpawnBehaviour>("PlanktonEffect", s => { s.spawnObject = speck; s.parentPrefab = root; s.gridUnitSize = 2f; });
            floating = spawner.gameObject.AddComponent<DistributedFloatAnimationController>();
            floating.infiniteSpawnBehaviour = spawner;
        });
        Host.Step();
        floating.enabled = false;
        floating.enabled = true;
        Host.Step();
        Assert.Equal(27, Object.FindObjectsOfType<FloatAnimationTargetBehaviour>().Length);

        spawner.transform.position = new Vector3(2f, 0f, 0f);
        Host.Step();
        Assert.All(Object.FindObjectsOfType<FloatAnimationTargetBehaviour>(), t => Assert.InRange(t.transform.position.x, -2f, 6f));
        Assert.Empty(errors);
    }
}
