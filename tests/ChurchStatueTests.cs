/*
 * Wires a turn command to a church statue. It checks the statue root's rotation after commands
 * given before a turn, during it and after it.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A command turns the church statue one step over the blend time; a step asked for mid-turn is dropped.</summary>
public class ChurchStatueTests : TestScene
{
    [Fact]
    public void EachCommandTurnsTheStatueOneStepAndAStepDuringTheTurnIsDropped()
    {
        GameObject statue = null;
        ActivateChurchStatueCommandBehaviour turn = null;
        Host.Build(() =>
        {
            statue = new GameObject("Statue");
            ChurchStatueBehaviour behaviour = Place<ChurchStatueBehaviour>("StatueBehaviour", s => Serialized(s, "_statueRoot", statue));
            turn = Place<ActivateChurchStatueCommandBehaviour>("Turn", c => Serialized(c, "_statue", behaviour));
        });
        Host.Step();

        turn.Execute();
        Host.Step(30);
        // This second command comes 30 steps into the turn and is dropped, so the statue ends at
        // 90 degrees rather than 180.
        turn.Execute();
        Host.Step(40);
        Assert.True(statue.transform.localRotation == Quaternion.Euler(0f, 90f, 0f));

        turn.Execute();
        // A command given after the turn has finished adds the next 90 degrees.
        Host.Step(70);
        Assert.True(statue.transform.localRotation == Quaternion.Euler(0f, 180f, 0f));
        Assert.Empty(errors);
    }
}
