// Stand-in for UnityEngine.ParticleSystem: plain (no particles); Play/Stop set isPlaying (children too), the emission module keeps its values.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool emissionEnabled = true;
        MinMaxCurve emissionRate = new MinMaxCurve(10f);

        public bool isPlaying { get; private set; }

        public int maxParticles { get; set; } = 1000;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play() { Play(true); }

        public void Play(bool withChildren) { SetPlaying(withChildren, true); }

        public void Stop() { SetPlaying(true, false); }

        void SetPlaying(bool withChildren, bool playing)
        {
            if (!withChildren)
            {
                isPlaying = playing;
                return;
            }
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true)) system.isPlaying = playing;
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }

            public MinMaxCurve rate
            {
                get { return system.emissionRate; }
                set { system.emissionRate = value; }
            }
        }

        public struct MinMaxCurve
        {
            /// <summary>
            /// Stored but cannot be read back here; Unity's MinMaxCurve exposes this value through
            /// its constant property.
            /// </summary>
            readonly float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }
        }
    }
}
