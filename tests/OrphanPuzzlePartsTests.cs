/*
 * Tests two puzzle parts outside any puzzle. The connection area gets three layouts, each giving
 * in and out indexes for two wires. It is read through its interface while change events are
 * counted. The lock and key are used through their selectable interfaces.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A broken radio's connection area steps through its two-wire layouts, wrapping at both ends, and tells which inputs are wired; an animal lock keeps the place it stands at when it starts, and a key shows its selection and hides. No puzzle drives either yet.</summary>
public class OrphanPuzzlePartsTests : TestScene
{
    [Fact]
    public void TheConnectionAreaStepsThroughItsWireLayouts()
    {
        BrokenRadioPuzzleConnectionAreaBehaviour area = null;
        int wiresChanged = 0;
        Host.Build(() => area = Place<BrokenRadioPuzzleConnectionAreaBehaviour>("ConnectionArea", a =>
        {
            a.OnWiresChangedEvent += (sender, e) => wiresChanged++;
            Serialized(a, "_wireConfiguration", new[] { Layout(0, 1, 1, 0), Layout(2, 0, 0, 1), Layout(1, 1, 2, 0) });
        }));
        Host.Step();
        IBrokenRadioPuzzleConnectionArea wires = area;
        // Start applies layout 0 (in 0 to out 1, in 1 to out 0), so in 1 is wired and in 2 is not.
        Assert.Equal(1, wiresChanged);
        Assert.True(wires.IsInIndexConnected(1));
        Assert.False(wires.IsInIndexConnected(2));

        // Prev wraps from layout 0 to layout 2 (in 1 to out 1, in 2 to out 0). The lookups take
        // the wire position, 0 or 1, and return that wire's in index.
        wires.SetPrevWires();
        Assert.Equal(1, wires.GetInIndexForInIndex(0));
        Assert.Equal(2, wires.GetInIndexForInIndex(1));
        // Two steps forward pass layout 0 and reach layout 1 (in 2 to out 0, in 0 to out 1). The
        // first wire's in is 2 and the second wire's out is 1. In 2 is wired and in 1 is not.
        wires.SetNextWires();
        wires.SetNextWires();
        Assert.Equal(2, wires.GetInIndexForInIndex(0));
        Assert.Equal(1, wires.GetOutIndexForInIndex(1));
        Assert.True(wires.IsInIndexConnected(2));
        Assert.False(wires.IsInIndexConnected(1));
        // Only positions 0 and 1 exist, so position 2 throws.
        Assert.Throws<System.ArgumentException>(() => wires.GetOutIndexForInIndex(2));

        wires.ResetWires();
        Assert.Equal(0, wires.GetInIndexForInIndex(0));
        // One event at start, three steps and one reset make five.
        Assert.Equal(5, wiresChanged);
        Assert.Empty(errors);
    }

    [Fact]
    public void AnAnimalLockKeepsItsPlaceAndAKeyShowsItsSelection()
    {
        AnimalLock left = null;
        AnimalLockKey key = null;
        Host.Build(() =>
        {
            left = Place<AnimalLock>("LockBear");
            left.transform.position = new Vector3(-1f, 2f, 0f);
            key = Place<MeshRenderer>("KeyBear").gameObject.AddComponent<AnimalLockKey>();
            key.StandardMat = new Material("") { name = "Stone" };
            key.HighlightMat = new Material("") { name = "Highlight" };
        });
        Host.Step();
        AnimalLockSelectable lockSlot = left;
        // After Start, X, Y and Z match the position set during building.
        Assert.Equal(new Vector3(-1f, 2f, 0f), new Vector3(lockSlot.X, lockSlot.Y, lockSlot.Z));

        AnimalLockKeySelectable picked = key;
        picked.SetSelected();
        Assert.StartsWith("Highlight", key.GetComponent<Renderer>().sharedMaterials[0].name);
        picked.UnsetSelected();
        Assert.StartsWith("Stone", key.GetComponent<Renderer>().sharedMaterials[0].name);
        picked.VanishingAct();
        Assert.False(key.GetComponent<Renderer>().enabled);
        // Vanishing disables only the renderer; the object stays active.
        Assert.True(key.gameObject.activeSelf);
        picked.AppearanceAct();
        Assert.True(key.GetComponent<Renderer>().enabled);
        Assert.Empty(errors);
    }

    static BrokenRadioPuzzleWireSetup Layout(int firstIn, int firstOut, int secondIn, int secondOut)
    {
        BrokenRadioPuzzleWireSetup layout = new BrokenRadioPuzzleWireSetup();
        Serialized(layout, "_firstInIndex", firstIn);
        Serialized(layout, "_firstOutIndex", firstOut);
        Serialized(layout, "_secondInIndex", secondIn);
        Serialized(layout, "_secondOutIndex", secondOut);
        return layout;
    }
}
