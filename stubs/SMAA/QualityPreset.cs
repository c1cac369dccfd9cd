// Stand-in for SMAA's quality presets.
namespace Smaa
{
    public enum QualityPreset
    {
        Low,
        Medium,
        High,
        Ultra
    }
}
