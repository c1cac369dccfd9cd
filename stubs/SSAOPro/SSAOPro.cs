// Stand-in for the SSAO Pro ambient occlusion camera effect: plain, nothing is drawn; it keeps the sample count it is given.
using UnityEngine;

public class SSAOPro : MonoBehaviour
{
    public enum SampleCount
    {
        VeryLow,
        Low,
        Medium,
        High,
        Ultra
    }

    public SampleCount Samples = SampleCount.Medium;
}
