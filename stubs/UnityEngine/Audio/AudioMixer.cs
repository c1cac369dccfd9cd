// Stand-in for UnityEngine.Audio.AudioMixer: plain; it keeps the values set to its exposed parameters and the snapshots
// and weights of the last transition.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        internal AudioMixerSnapshot[] snapshots = new AudioMixerSnapshot[0];
        internal float[] weights = new float[0];

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            this.snapshots = snapshots;
            this.weights = weights;
        }
    }
}
