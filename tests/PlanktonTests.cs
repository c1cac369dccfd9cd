/*
 * Builds a grid under the level camera whose spawner places mote prefabs in 4-unit cells, with a
 * float controller that uses the camera. After the game starts, the controller is toggled off and
 * on, and still exactly 27 motes must exist, all under the Plankton object. They must move yet
 * stay within √3 of where they rested. Each must face the camera within 2 degrees on some frame of
 * 15. After a 40-unit camera move, all must lie within 8 units of it on x.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A grid of plankton spawned around the level's camera, once however often its animation controller is enabled, bobs about its cells, turns toward the camera, and is re-laid around the camera as it moves.</summary>
public class PlanktonTests : GameStart
{
    [Fact]
    public void ThePlanktonGridBobsAroundTheCameraAndFollowsIt()
    {
        Transform camera = null;
        DistributedFloatAnimationController floating = null;
        AddToLevel(() =>
        {
            camera = GameObject.Find("Camera").transform;
            CameraBehaviour view = camera.gameObject.AddComponent<CameraBehaviour>();
            GameObject mote = Host.RegisterPrefab("PlanktonMote", () => new GameObject("Mote").AddComponent<FloatAnimationTargetBehaviour>().gameObject);
            GameObject root = Host.RegisterPrefab("PlanktonRoot", () => new GameObject("Root"));
            GameObject grid = new GameObject("PlanktonGrid");
            // Inactive while configured, so neither component's Awake or OnEnable runs before its
            // references are set.
            grid.SetActive(false);
            grid.transform.SetParent(camera, false);
            InfiniteSpawnBehaviour spawner = grid.AddComponent<InfiniteSpawnBehaviour>();
            spawner.spawnObject = mote;
            spawner.parentPrefab = root;
            spawner.gridUnitSize = 4f;
            floating = grid.AddComponent<DistributedFloatAnimationController>();
            floating.infiniteSpawnBehaviour = spawner;
            floating.cameraStrategy = view;
            grid.SetActive(true);
        });
        StartNewGame();
        floating.enabled = false;
        floating.enabled = true;
        Host.Step();
        // Counting every mote in the scene, not only the grid's children, shows the re-enable
        // spawned no second set.
        Assert.Equal(27, Object.FindObjectsOfType<FloatAnimationTargetBehaviour>().Length);
        Transform[] motes = GameObject.Find("Plankton").GetComponentsInChildren<FloatAnimationTargetBehaviour>().Select(m => m.transform).ToArray();
        Assert.Equal(27, motes.Length);
        Vector3[] rest = motes.Select(m => m.position).ToArray();
        Host.Step(30);
        Assert.Contains(motes, m => m.position != rest[System.Array.IndexOf(motes, m)]);
        // √3 is the diagonal of a unit cube, the widest allowed bob from each rest spot.
        Assert.All(motes, m => Assert.True(Vector3.Distance(m.position, rest[System.Array.IndexOf(motes, m)]) <= Mathf.Sqrt(3f)));
        // Each mote turns toward the camera on its animator's rotation step, every 0.2 s, and bobs in between.
        float[] nearest = motes.Select(m => 180f).ToArray();
        for (int frame = 0; frame < 15; frame++)
        {
            Host.Step();
            for (int i = 0; i < motes.Length; i++) nearest[i] = Mathf.Min(nearest[i], Vector3.Angle(motes[i].forward, camera.position - motes[i].position));
        }
        Assert.All(nearest, angle => Assert.True(angle < 2f));

        camera.position += new Vector3(40f, 0f, 0f);
        Host.Step();
        // Within ±8 of the camera on x, two 4-unit cells, shows the grid was re-laid around the
        // new position and not left 40 units behind.
        Assert.All(motes, m => Assert.InRange(m.position.x - camera.position.x, -8f, 8f));
        Assert.Empty(UnexpectedErrors());
    }
}
