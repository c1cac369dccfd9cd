using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Plays an actor's lines on a plain AudioSource.
    /// </summary>
    public class AudioSourceDialogueActorAudioStrategy : IDialogueActorAudioStrategy
    {
        public AudioSourceDialogueActorAudioStrategy(AudioSource audioSource)
        {
            if (audioSource == null)
            {
                throw new ArgumentNullException("audioSource");
            }

            _audioSource = audioSource;
        }

        public float CurrentTopicTime
        {
            get { return _audioSource.time; }
        }

        public bool IsPlaying
        {
            get { return _audioSource.isPlaying; }
        }

        /// <summary>
        /// A clip that is set and no longer playing has been played through or stopped.
        /// </summary>
        public bool IsDonePlaying
        {
            get { return _audioSource.clip != null && !_audioSource.isPlaying; }
        }

        public void PlayAudioClip(AudioClip clip)
        {
            _audioSource.clip = clip;
            _audioSource.Play();
        }

        public void Stop()
        {
            _audioSource.Stop();
        }

        public void SetPitch(float pitch)
        {
            _audioSource.pitch = pitch;
        }

        public void ClearClip()
        {
            _audioSource.clip = null;
        }

        private readonly AudioSource _audioSource;
    }
}
