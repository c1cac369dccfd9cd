/*
 * Runs the streaming service against scenes registered with the host. The first test writes a
 * bundle file under the persistent data path, queues two requests for the same object and version
 * before any frame runs, and lets ten host steps finish them: both callbacks must get distinct
 * objects, and the scene's other root must be gone. The second test points at a file that is never
 * written: each request must get a null, and any logged error must start with the file-open
 * message.
 */
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Streamed scene objects; the streaming service loads a streamed scene and hands its root object, placed where it was asked, to every request for it.</summary>
public class ObjectStreamingTests : TestScene
{
    [Fact]
    public void AStreamedObjectIsPlacedForTheFirstRequestAndCopiedForTheNext()
    {
        // Reset is static, so streamed state outlives one service instance; clearing it first
        // stops an earlier test's entry from answering IsObjectStreamed.
        ObjectStreamService.Reset();
        Host.RegisterScene("Statue", () =>
        {
            new GameObject("Statue").AddComponent<MeshRenderer>();
            new GameObject("LightmapObjects");
        });
        string bundle = Path.Combine(Host.PersistentDataPath, "statue.unity3d");
        Directory.CreateDirectory(Host.PersistentDataPath);
        File.WriteAllText(bundle, "bundle");
        ObjectStreamService service = Place<ObjectStreamService>("Streaming");
        Transform square = Place<Transform>("Square");
        List<GameObject> placed = new List<GameObject>();

        // Both requests are queued before stepping. The second has no parent and sits at the
        // origin, so only the first is checked for placement.
        service.StreamInObject("file://" + bundle, "Statue", 1, new Vector3(4, 0, 2), Quaternion.identity, square, true, placed.Add);
        service.StreamInObject("file://" + bundle, "Statue", 1, Vector3.zero, Quaternion.identity, null, true, placed.Add);
        Host.Step(10);

        Assert.Equal(2, placed.Count);
        // The expected name joins "Statue" and the version 1.
        Assert.Equal("Statue1", placed[0].name);
        Assert.Same(square, placed[0].transform.parent);
        Assert.Equal(new Vector3(4, 0, 2), placed[0].transform.position);
        Assert.NotSame(placed[0], placed[1]);
        Assert.True(placed[1].GetComponent<MeshRenderer>().enabled);
        // The streamed scene's second root must not survive, while the test's own Square object
        // must.
        Assert.Null(GameObject.Find("LightmapObjects"));
        Assert.NotNull(GameObject.Find("Square"));
        Assert.True(service.IsObjectStreamed("file://" + bundle, 1));
        Assert.Empty(errors);
    }

    [Fact]
    public void EveryRequestForAnObjectThatCannotBeDownloadedGetsNothing()
    {
        ObjectStreamService.Reset();
        ObjectStreamService service = Place<ObjectStreamService>("Streaming");
        List<GameObject> placed = new List<GameObject>();
        string missing = "file://" + Path.Combine(Host.PersistentDataPath, "fountain.unity3d");

        service.StreamInObject(missing, "Fountain", 1, Vector3.zero, Quaternion.identity, null, true, placed.Add);
        service.StreamInObject(missing, "Fountain", 1, Vector3.zero, Quaternion.identity, null, true, placed.Add);
        Host.Step(10);

        Assert.Equal(new GameObject[] { null, null }, placed);
        Assert.False(service.IsStreaming);
        Assert.All(errors, e => Assert.StartsWith("Couldn't open file", e));
    }
}
