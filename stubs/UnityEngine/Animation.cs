// Stand-in for UnityEngine.Animation: the legacy animation component; plays no motion, but its clips' states run
// their time (AnimationState); playing a clip stops the others.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in states.Values)
                    if (state.isPlaying) return true;
                return false;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                states.TryGetValue(name, out state);
                return state;
            }
        }

        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(clip); }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state == null ? null : state.clip;
        }

        public bool Play()
        {
            if (clip == null) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            // Stops every other state, since states have no layers here; Unity's Play stops only
            // the states on the same layer.
            foreach (KeyValuePair<string, AnimationState> pair in states)
                if (pair.Key != clip.name) pair.Value.Stop();
            states[clip.name].Play();
            return true;
        }
    }
}
