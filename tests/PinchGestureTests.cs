/*
 * Feeds touch sets to the pinch helper and checks what each Update returns and caches.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The pinch helper starts a pinch on two touches, reports how far the fingers moved apart, and stops when one lifts.</summary>
public class PinchGestureTests : TestScene
{
    [Fact]
    public void TwoTouchesPinchAndTheDistanceChangeFollowsTheFingers()
    {
        PinchHelper pinch = new PinchHelper();
        List<string> events = new List<string>();
        pinch.raiseMultiTouchActivated += (sender, e) => events.Add("activated");
        pinch.raiseMultiTouchDeactivated += (sender, e) => events.Add("deactivated");

        Input.SetTouches(Finger(3, 100f));
        Assert.False(pinch.Update());
        // The second finger starts the pinch: 200 - 100 = 100 along x, with zero change on the
        // first measurement.
        Input.SetTouches(Finger(3, 100f), Finger(7, 200f));
        Assert.True(pinch.Update());
        Assert.Equal(100f, pinch.CachedPinchDistance, 3);
        Assert.Equal(0f, pinch.CachedPinchDistanceChange);

        // The order is swapped, and the distance is 250 - 90 = 160, a change of 160 - 100 = 60.
        Input.SetTouches(Finger(7, 250f), Finger(3, 90f));
        Assert.True(pinch.Update());
        Assert.Equal(160f, pinch.CachedPinchDistance, 3);
        Assert.Equal(60f, pinch.CachedPinchDistanceChange, 3);

        // With one touch left, Update returns false, the distance clears and the deactivated event
        // fires once.
        Input.SetTouches(Finger(7, 250f));
        Assert.False(pinch.Update());
        Assert.Equal(0f, pinch.CachedPinchDistance);
        Assert.Equal(new[] { "activated", "deactivated" }, events);
    }

    static Touch Finger(int id, float x)
    {
        return new Touch { fingerId = id, position = new Vector2(x, 300f) };
    }
}
