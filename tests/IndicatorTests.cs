using UnityEngine;
using Xunit;

/// <summary>The legacy IMGUI toolkit's indicators: an indicator centres on its target on screen and stays inside the safe area at the edge.</summary>
public class IndicatorTests : TestScene
{
    [Fact]
    public void AnIndicatorCentresOnItsTargetAndALargeOneAtTheEdgeStaysInsideTheSafeArea()
    {
        Rect safeArea = new Rect(0, 0, 1920, 1080);

        Rect centred = Indicator.GetRect(new Vector3(960, 540, 10), new Vector2(1, 0), safeArea, 200);
        Assert.Equal(new Rect(860, 440, 200, 200), centred);

        Vector3 nearTheRightEdge = new Vector3(1840, 540, 10);
        Assert.False(Indicator.IsInScreen(nearTheRightEdge, safeArea, 200));
        Rect atTheEdge = Indicator.GetRect(nearTheRightEdge, new Vector2(0.99f, 0.14f), safeArea, 200);
        Assert.Equal(1920f, atTheEdge.xMax);
        Assert.Equal(200f, atTheEdge.width);
    }
}
