// Stand-in for Unity Standard Assets' depth-of-field image effect: plain, nothing is drawn; it keeps the settings it is given.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : MonoBehaviour
    {
        public float focalLength;

        public float focalSize;

        public float aperture;

        public float maxBlurSize;
    }
}
