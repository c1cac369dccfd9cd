// Stand-in for UnityEngine.AnimationClip: a named motion of a given length in seconds, made by the host.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        readonly float clipLength;

        internal AnimationClip(string name, float length)
        {
            this.name = name;
            clipLength = length;
        }

        public float length { get { return clipLength; } }
    }
}
