/*
 * Builds condition components and plain condition objects, then reads their Passes values as the
 * objects they watch change.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Condition blocks placed on game objects and combined.</summary>
public class ConditionTests : TestScene
{
    [Fact]
    public void AndOrNegativeBlocksFollowTheConditionsBeneathThem()
    {
        GameObject a = null, b = null;
        AndConditionBehaviour and = null;
        OrConditionBehaviour or = null;
        NegativeConditionBehaviour not = null;
        Host.Build(() =>
        {
            a = new GameObject("A");
            b = new GameObject("B");
            ObjectIsActiveCondition aActive = Place<ObjectIsActiveCondition>("AActive", c => c.objectToBeActive = a);
            ObjectIsActiveCondition bActive = Place<ObjectIsActiveCondition>("BActive", c => c.objectToBeActive = b);
            and = Place<AndConditionBehaviour>("And", c => { c.leftHandCondition = aActive; c.rightHandCondition = bActive; });
            or = Place<OrConditionBehaviour>("Or", c => { c.leftHandCondition = aActive; c.rightHandCondition = bActive; });
            not = Place<NegativeConditionBehaviour>("Not", c => c.condition = aActive);
        });

        // Both objects start active, so And and Or pass and the negation of A fails.
        Assert.Equal((true, true, false), (and.Passes, or.Passes, not.Passes));
        b.SetActive(false);
        Assert.Equal((false, true, false), (and.Passes, or.Passes, not.Passes));
        a.SetActive(false);
        Assert.Equal((false, false, true), (and.Passes, or.Passes, not.Passes));
        Assert.Empty(errors);
    }

    [Fact]
    public void ConditionListPassesWhenAllOrAnyPass()
    {
        ConditionList all = null, any = null;
        Host.Build(() =>
        {
            Condition never = Place<UnpassableConditionBehaviour>("Never");
            Condition always = Place<NegativeConditionBehaviour>("Always", c => c.condition = never);
            all = Place<ConditionList>("All", c => c.conditions = new List<Condition> { always, never });
            any = Place<ConditionList>("Any", c => { c.conditions = new List<Condition> { never, always }; c.trueIfAnyPasses = true; });
        });

        Assert.False(all.Passes);
        Assert.True(any.Passes);
        // Removing the only passing entry leaves Any with just the failing one.
        any.conditions.RemoveAt(1);
        Assert.False(any.Passes);
        // An empty list in all-mode passes.
        all.conditions.Clear();
        Assert.True(all.Passes);
    }

    [Fact]
    public void AndBlockMissingASideFailsAtAwake()
    {
        // Place runs Awake, which rejects the missing right side and logs the name of that
        // parameter.
        Place<AndConditionBehaviour>("And", c => c.leftHandCondition = Place<UnpassableConditionBehaviour>("Never"));
        Assert.Equal(new[] { "ArgumentNullException: Value cannot be null. (Parameter 'rightHandCondition')" }, errors);
    }

    [Fact]
    public void PlainAndConditionLeavesTheRightSideUnaskedWhenTheLeftFails()
    {
        PassesUntilCounter right = new PassesUntilCounter();
        Assert.False(new AndCondition(new StaticCondition(false), right).Passes);
        // The left side fails, so And returns without reading the right side. Or does the same
        // when its left side passes.
        Assert.Equal(0, right.asked);
        Assert.True(new OrCondition(new StaticCondition(true), right).Passes);
        Assert.Equal(0, right.asked);
    }

    class PassesUntilCounter : ICondition
    {
        /// <summary>
        /// Counts reads of Passes, which always returns true, to show whether a condition was asked
        /// at all.
        /// </summary>
        public int asked;

        public bool Passes { get { asked++; return true; } }
    }
}
