using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A Catmull-Rom spline built from its children has the length of the curve it draws, and a point at a distance along it is that far along the curve.</summary>
public class SplineTests : TestScene
{
    [Fact]
    public void LengthAndPointAtADistanceFollowTheCurve()
    {
        SplineBehaviour track = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject("Track");
            foreach (Vector3 point in new[] { new Vector3(0f, 0f, 0f), new Vector3(10f, 0f, 0f), new Vector3(10f, 0f, 10f), new Vector3(20f, 5f, 12f) })
            {
                GameObject child = new GameObject("Point");
                child.transform.SetParent(go.transform, false);
                child.transform.position = point;
            }
            track = go.AddComponent<SplineBehaviour>();
        });
        Spline spline = (Spline)track.ISpline;

        float drawn = 0f;
        Vector3 previous = spline.InterpolatePosition(0f), atTwelve = Vector3.zero;
        for (int i = 1; i <= 2000; i++)
        {
            Vector3 next = spline.InterpolatePosition(i / 2000f);
            if (drawn < 12f && drawn + Vector3.Distance(previous, next) >= 12f) atTwelve = next;
            drawn += Vector3.Distance(previous, next);
            previous = next;
        }
        Assert.Equal(0f, Vector3.Distance(new Vector3(20f, 5f, 12f), previous), 3);
        Assert.Equal(drawn, spline.Length, 1);
        Assert.Equal(0f, Vector3.Distance(atTwelve, spline.InterpolatePositionByArcLength(12f)), 1);
    }
}
