/*
 * Ties a bridge's child renderer and collider, and a separate gate object, to a lever's active
 * state. The scene is then stepped through pulling the lever and releasing it.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Scene state switched by conditions: a bridge's renderers and colliders, and a gate object, follow a lever's condition.</summary>
public class ConditionalSceneStateTests : TestScene
{
    [Fact]
    public void RenderersCollidersAndObjectsFollowTheirCondition()
    {
        GameObject lever = null, gate = null, plank = null;
        Host.Build(() =>
        {
            lever = new GameObject("Lever");
            lever.SetActive(false);
            gate = new GameObject("Gate");
            Condition pulled = Place<ObjectIsActiveCondition>("LeverPulled", c => c.objectToBeActive = lever);
            // The bridge switches the renderer and collider on its child plank to follow the
            // condition.
            ConditionallyActiveBehaviour bridge = Place<ConditionallyActiveBehaviour>("Bridge", b => b.conditions = new List<Condition> { pulled });
            plank = new GameObject("Plank");
            plank.transform.parent = bridge.transform;
            plank.AddComponent<MeshRenderer>();
            plank.AddComponent<BoxCollider>();
            // The gate switch uses the negated condition, so the gate is active exactly while the
            // lever is not.
            Place<ConditionallyActiveGameObjectBehaviour>("GateSwitch", g => { g.targetObject = gate; g.conditions = new List<Condition> { Place<NegativeConditionBehaviour>("NotPulled", n => n.condition = pulled) }; });
        });
        Host.Step();
        // One step applies the failing condition: the plank is hidden and not solid, and the gate
        // is shown.
        Assert.False(plank.GetComponent<MeshRenderer>().enabled);
        Assert.False(plank.GetComponent<BoxCollider>().enabled);
        Assert.True(gate.activeSelf);

        lever.SetActive(true);
        Host.Step();
        Assert.True(plank.GetComponent<MeshRenderer>().enabled);
        Assert.True(plank.GetComponent<BoxCollider>().enabled);
        Assert.False(gate.activeSelf);

        lever.SetActive(false);
        Host.Step();
        Assert.False(plank.GetComponent<BoxCollider>().enabled);
        Assert.True(gate.activeSelf);
        Assert.Empty(errors);
    }
}
