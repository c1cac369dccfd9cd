// Stand-in for UnityEngine.AnimationState: a clip of a legacy Animation; real: while playing, its time runs on with
// Time.time and speed until it passes either end of the clip, then it stops and rewinds (wrap mode Once).
namespace UnityEngine
{
    public class AnimationState
    {
        internal readonly AnimationClip clip;
        float position;
        float since;
        float speedValue = 1f;
        bool playing;

        internal AnimationState(AnimationClip clip) { this.clip = clip; }

        public float speed
        {
            get { return speedValue; }
            set
            {
                Rebase();
                speedValue = value;
            }
        }

        public float time
        {
            get { return isPlaying ? Raw() : position; }
            set
            {
                Rebase();
                position = value;
            }
        }

        public float normalizedTime
        {
            get { return clip.length > 0f ? time / clip.length : 0f; }
            set { time = value * clip.length; }
        }

        internal bool isPlaying
        {
            get
            {
                if (!playing) return false;
                float t = Raw();
                if (speedValue >= 0f ? t <= clip.length : t >= 0f) return true;
                playing = false;
                position = 0f;
                return false;
            }
        }

        float Raw() { return playing ? position + (Time.time - since) * speedValue : position; }

        void Rebase()
        {
            if (isPlaying) position = Raw();
            since = Time.time;
        }

        internal void Play()
        {
            Rebase();
            playing = true;
        }

        internal void Stop()
        {
            playing = false;
            position = 0f;
        }
    }
}
