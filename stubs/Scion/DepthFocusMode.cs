// Stand-in for Scion's depth focus mode (ScionEngine): how the depth of field picks its focus, a set distance or the average depth around a screen point.
namespace ScionEngine
{
    public enum DepthFocusMode
    {
        ManualDistance,
        PointAverage
    }
}
