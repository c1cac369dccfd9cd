// Stand-in for the SMAA anti-aliasing camera effect: plain, nothing is drawn; it keeps the quality preset it is given.
using UnityEngine;

namespace Smaa
{
    public class SMAA : MonoBehaviour
    {
        public QualityPreset Quality = QualityPreset.High;
    }
}
