using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Dravotec.AV_Origin;
using RootMotion.FinalIK;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The hero's foot placement blends in for the motion states it has settings for, with their step height, and out for the others; the body IK follows it on and off.</summary>
public class FootPlacementTests : HeroTest
{
    /// <summary>The inspector's list of foot placement settings: one motion state with its step height.</summary>
    static IList Settings(Type state, float maxStep)
    {
        Type type = typeof(FootPlacementControllerBehaviour).GetNestedType("StateSettings", BindingFlags.NonPublic);
        IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
        object setting = Activator.CreateInstance(type);
        type.GetField("stateType").SetValue(setting, state.FullName);
        type.GetField("grounderMaxStep").SetValue(setting, maxStep);
        list.Add(setting);
        return list;
    }

    [Fact]
    public void FootPlacementBlendsInForTheBasedStateAndOutWhenCrouchedWithTheBodyIK()
    {
        GrounderFBBIK grounder = null;
        FullBodyBipedIK body = null;
        AddToLevel(() =>
        {
            GameObject hero = Hero;
            FootPlacementControllerBehaviour feet = hero.AddComponent<FootPlacementControllerBehaviour>();
            Serialized(feet, "_settings", Settings(typeof(BasedCharacterMotionState), 0.3f));
            hero.AddComponent<BipedIKWeightControllerBehaviour>();
            grounder = hero.GetComponent<GrounderFBBIK>();
            grounder.weight = 0f;
            body = hero.GetComponent<FullBodyBipedIK>();
        });
        StartNewGame();
        Host.Step(2);
        Assert.InRange(grounder.weight, 0.01f, 0.99f);
        Host.Step(10);
        Assert.Equal(1f, grounder.weight);
        Assert.Equal(0.3f, grounder.solver.maxStep);
        Assert.Equal(1f, body.solver.IKPositionWeight);

        Host.Press("ToggleCrouch");
        Host.Step();
        Animate("Base Layer.BasedSM.CrouchIdle");
        Assert.Equal(0f, grounder.weight);
        Assert.Equal(0f, body.solver.IKPositionWeight);
        Assert.Empty(UnexpectedErrors());
    }
}
