/*
 * Adapts a Salsa3D component to the actor audio contract. Playing, stopping and clip changes go
 * through SALSA so the lip-sync follows, while time, playing state and pitch are read from or set
 * on its audio source directly.
 */
using System;
using CrazyMinnow.SALSA;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Plays an actor's lines through SALSA, which lip-syncs the face to the audio it plays.
    /// </summary>
    public class SalsaDialogueActorAudioStrategy : IDialogueActorAudioStrategy
    {
        public SalsaDialogueActorAudioStrategy(Salsa3D salsa)
        {
            if (salsa == null)
            {
                throw new ArgumentNullException("salsa");
            }

            _salsa = salsa;
        }

        public float CurrentTopicTime
        {
            get { return _salsa.audioSrc.time; }
        }

        public bool IsPlaying
        {
            get { return _salsa.audioSrc.isPlaying; }
        }

        /// <summary>
        /// Needs a clip to be set, so it reports false both before anything has played and after
        /// ClearClip.
        /// </summary>
        public bool IsDonePlaying
        {
            get { return _salsa.audioClip != null && !_salsa.audioSrc.isPlaying; }
        }

        public void PlayAudioClip(AudioClip clip)
        {
            _salsa.SetAudioClip(clip);
            _salsa.Play();
        }

        public void Stop()
        {
            _salsa.Stop();
        }

        /// <summary>
        /// Set on the audio source, not through SALSA.
        /// </summary>
        public void SetPitch(float pitch)
        {
            _salsa.audioSrc.pitch = pitch;
        }

        public void ClearClip()
        {
            _salsa.SetAudioClip(null);
        }

        private readonly Salsa3D _salsa;
    }
}
