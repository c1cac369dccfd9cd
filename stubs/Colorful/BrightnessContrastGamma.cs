// Stand-in for Colorful's brightness, contrast and gamma camera effect: plain, nothing is drawn; it keeps the shader and gamma it is given.
using UnityEngine;

namespace Colorful
{
    public class BrightnessContrastGamma : MonoBehaviour
    {
        public Shader Shader;

        public float Gamma = 1f;
    }
}
