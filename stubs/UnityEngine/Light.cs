// Stand-in for UnityEngine.Light: plain (nothing is lit); keeps its settings, with Unity's defaults.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;

        public float bounceIntensity { get; set; } = 1f;

        public Color color { get; set; } = Color.white;

        public float range { get; set; } = 10f;

        public float spotAngle { get; set; } = 30f;

        public LightShadows shadows { get; set; } = LightShadows.None;
    }
}
