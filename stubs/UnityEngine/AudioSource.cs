// Stand-in for UnityEngine.AudioSource: plays nothing, but keeps real play state on the audio clock (Time.unscaledTime):
// isPlaying and time follow Play/Pause/Stop, the clip's length, pitch, loop and delays; the other settings are plain.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        AudioClip source;
        float volumeValue = 1f;
        float pitchValue = 1f;
        bool running;
        float position;
        float since;
        float oneShotEnd = float.NegativeInfinity;

        public AudioClip clip
        {
            get { return source; }
            set
            {
                if (source == value) return;
                source = value;
                running = false;
                position = 0f;
            }
        }

        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return pitchValue; }
            set
            {
                Rebase();
                pitchValue = value;
            }
        }

        public bool loop { get; set; }

        public bool mute { get; set; }

        public int priority { get; set; } = 128;

        public float spatialBlend { get; set; }

        public bool bypassEffects { get; set; }

        public bool bypassListenerEffects { get; set; }

        public bool playOnAwake { get; set; } = true;

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public float time
        {
            get
            {
                float t = Elapsed();
                if (source == null) return t;
                if (loop) return source.length > 0f ? t % source.length : 0f;
                return t >= source.length ? 0f : t;
            }
            set
            {
                position = value;
                since = Math.Max(since, Now);
            }
        }

        public bool isPlaying
        {
            get
            {
                if (Now < oneShotEnd) return true;
                return running && source != null && (loop || Elapsed() < source.length);
            }
        }

        static float Now { get { return Time.unscaledTime; } }

        float Elapsed() { return running ? position + Math.Max(0f, Now - since) * pitchValue : position; }

        void Rebase()
        {
            position = Elapsed();
            since = Math.Max(since, Now);
        }

        void Begin(float delay)
        {
            if (running) position = 0f;
            running = source != null;
            since = Now + delay;
        }

        public void Play() { Begin(0f); }

        public void Play(ulong delay) { Begin(delay / 44100f); }

        public void PlayDelayed(float delay) { Begin(delay); }

        /// <summary>
        /// The scheduled time is read against Time.unscaledTime in this stub, whereas Unity
        /// schedules PlayScheduled on the audio clock, AudioSettings.dspTime.
        /// </summary>
        public void PlayScheduled(double time) { Begin(Math.Max(0f, (float)time - Now)); }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            float end = pitchValue > 0f ? Now + clip.length / pitchValue : float.PositiveInfinity;
            oneShotEnd = Math.Max(oneShotEnd, end);
        }

        public void Pause()
        {
            position = time;
            running = false;
        }

        public void Stop()
        {
            running = false;
            position = 0f;
            oneShotEnd = float.NegativeInfinity;
        }

        /// <summary>
        /// The object made here stays in the scene in this stub, whereas Unity destroys it once the
        /// clip has finished playing.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource audio = go.AddComponent<AudioSource>();
            audio.clip = clip;
            audio.spatialBlend = 1f;
            audio.volume = volume;
            audio.Play();
        }
    }
}
