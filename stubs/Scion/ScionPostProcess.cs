// Stand-in for Scion's post-process camera effect (ScionEngine): plain, nothing is drawn; it keeps the depth-of-field settings it is given.
using UnityEngine;

namespace ScionEngine
{
    public class ScionPostProcess : MonoBehaviour
    {
        public bool depthOfField;

        public DepthFocusMode depthFocusMode;

        public float focalDistance;

        public float focalRange;

        public Vector2 pointAveragePosition;

        public float pointAverageRange;
    }
}
