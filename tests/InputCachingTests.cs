/*
 * Launches to the title screen, then presses buttons through the host and reads them back through
 * InputCacher, both with priority callbacks, which run on the following step, and with plain
 * reads.
 */
using System.Collections.Generic;
using StandIn;
using Xunit;

/// <summary>The game's input cacher hands a press to the most important request only, and a press eaten by one reader is not seen by the rest.</summary>
public class InputCachingTests : GameStart
{
    [Fact]
    public void HigherPriorityGetsThePressAndEatenInputIsNotSeenByLowerReaders()
    {
        Launch();
        RunToTitle();
        InputCacher.GetButtonDown("Interact");
        InputCacher.GetButtonDown("Jump");
        List<string> handled = new List<string>();

        Host.Press("Interact");
        Host.Step();
        InputCacher.GetButtonDown("Interact", 1, () => handled.Add("low"));
        // Registered in mixed order; only the largest number's callback runs on the next step.
        InputCacher.GetButtonDown("Interact", 5, () => handled.Add("high"));
        InputCacher.GetButtonDown("Interact", 3, () => handled.Add("middle"));
        Host.Step();
        Assert.Equal(new[] { "high" }, handled);

        Host.Press("Interact");
        Rewired.ReInput.SetButton("Jump", true);
        Host.Step();
        Assert.True(InputCacher.GetButton("Jump"));
        // Passing true eats the frame's input: afterwards neither Interact's press nor the held
        // Jump is seen, and a later callback does not run.
        Assert.True(InputCacher.GetButtonDown("Interact", true));
        Assert.False(InputCacher.GetButtonDown("Interact"));
        Assert.False(InputCacher.GetButton("Jump"));
        InputCacher.GetButtonDown("Interact", 1, () => handled.Add("after eating"));
        Host.Step();
        Assert.Equal(new[] { "high" }, handled);
        // Jump is still held, so it is seen again on the next frame.
        Assert.True(InputCacher.GetButton("Jump"));
    }
}
