/*
 * Sets the static CanRecieveInput flag, injects button and axis values through Rewired.ReInput,
 * and steps frames between reads. This shows that a limited press is spent per frame, not per
 * call. The finally block clears the flag, since static state would otherwise carry into later
 * tests.
 */
using Dravotec.AV_Origin;
using StandIn;
using Xunit;

/// <summary>A puzzle's limited presses are true once per press, held buttons and pushed axes alike, and only while puzzles may receive input.</summary>
public class PuzzleInputTests : GameStart
{
    [Fact]
    public void LimitedPressIsTrueOncePerPressWhilePuzzlesReceiveInput()
    {
        Launch();
        RunToTitle();
        PuzzleInput.CanRecieveInput = true;
        try
        {
            Assert.False(PuzzleInput.IsLimitedPuzzleUp());
            Rewired.ReInput.SetButton("PuzzleUp", true);
            Host.Step();
            Assert.True(PuzzleInput.IsLimitedPuzzleUp());
            // A second call in the same frame still returns true, so the limit applies across
            // frames.
            Assert.True(PuzzleInput.IsLimitedPuzzleUp());
            Host.Step(5);
            Assert.False(PuzzleInput.IsLimitedPuzzleUp());
            Rewired.ReInput.SetButton("PuzzleUp", false);
            Host.Step();
            Assert.False(PuzzleInput.IsLimitedPuzzleUp());
            Rewired.ReInput.SetButton("PuzzleUp", true);
            Host.Step();
            Assert.True(PuzzleInput.IsLimitedPuzzleUp());

            Assert.False(PuzzleInput.IsLimitedPuzzleLeft());
            Rewired.ReInput.SetAxis("PuzzleLeft", -0.8f);
            Host.Step();
            Assert.True(PuzzleInput.IsLimitedPuzzleLeft());
            Host.Step();
            Assert.False(PuzzleInput.IsLimitedPuzzleLeft());

            PuzzleInput.CanRecieveInput = false;
            Rewired.ReInput.SetAxis("PuzzleLeft", 0f);
            Host.Step();
            // With input off, even a fresh push from 0 to -0.8 reads false.
            Rewired.ReInput.SetAxis("PuzzleLeft", -0.8f);
            Host.Step();
            Assert.False(PuzzleInput.IsLimitedPuzzleLeft());
        }
        finally
        {
            PuzzleInput.CanRecieveInput = false;
        }
    }
}
