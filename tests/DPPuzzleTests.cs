/*
 * Builds a nail puzzle in which the power connector feeds two nailable connectors, each wired to
 * one lamp, and only one lamp is marked as the answer. Connector gives each part the three
 * materials it switches between, and Wire wraps a list of connectors. The test first nails on the
 * right, which leaves the other lamp unpowered and hides Nail1. It then nails on the left, which
 * darkens the answer lamp. Completion appears only after 60 further steps.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Loose nails break the circuit's wires; when the answer lamp loses power the puzzle completes 2 s later.</summary>
public class DPPuzzleTests : PuzzleLevel
{
    static T Connector<T>(string name) where T : DPWireConnector
    {
        T connector = Part<MeshRenderer>(name).gameObject.AddComponent<T>();
        connector.ConfirmedMat = Mat("Confirmed");
        connector.HighlightMat = Mat("Highlight");
        connector.ConfirmedHighlightMat = Mat("ConfirmedHighlight");
        return connector;
    }

    static DPWire Wire(params DPWireConnector[] connectors)
    {
        return new DPWire { connectors = new List<DPWireConnector>(connectors) };
    }

    [Fact]
    public void NailingTheAnswerLampsWireCompletesThePuzzle()
    {
        DPlamp answer = null, other = null;
        DPPuzzleBehaviour puzzle = Enter(() => PuzzleHost<DPPuzzleBehaviour>("PUZZLE_NAILS", p =>
        {
            DPWireConnector power = Connector<DPWireConnector>("Power");
            DPWireConnector toAnswer = Connector<DPWireConnector>("ToAnswer");
            DPWireConnector toOther = Connector<DPWireConnector>("ToOther");
            // The two connectors point at each other as right and left neighbours; PuzzleRight and
            // PuzzleLeft then move the selection between them.
            toAnswer.isNailable = toOther.isNailable = true;
            toAnswer.rightArr = toOther;
            toOther.leftArr = toAnswer;
            answer = Connector<DPlamp>("Answer");
            answer.isAnswer = true;
            other = Connector<DPlamp>("Other");
            // Each lamp is reached only through its own connector, so breaking one connector's
            // wire leaves only that lamp unpowered.
            p.wires = new List<DPWire> { Wire(power, toAnswer), Wire(toAnswer, answer), Wire(power, toOther), Wire(toOther, other) };
            p.Connections = new List<DPConnectorSelectable> { toAnswer, toOther };
            p.powerConnector = power;
            p.lights = new List<DPWireConnector> { answer, other };
            p.Nail1 = Part<MeshRenderer>("Nail1").gameObject.AddComponent<DPLooseNail>();
            p.Nail2 = Part<MeshRenderer>("Nail2").gameObject.AddComponent<DPLooseNail1>();
            p.Nail3 = Part<MeshRenderer>("Nail3").gameObject.AddComponent<DPLooseNail2>();
        }));

        Press(80, "PuzzleRight", "PuzzleInteract");
        Assert.False(other.isPowered);
        Assert.True(answer.isPowered);
        Assert.False(puzzle.Nail1.myRenderer.enabled);
        Assert.False(puzzle.Puzzle.IsCompleted);

        Press(5, "PuzzleLeft", "PuzzleInteract");
        Assert.False(answer.isPowered);
        Assert.False(puzzle.Puzzle.IsCompleted);
        Host.Step(60);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }
}
