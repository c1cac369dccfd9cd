using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface wrapping the audio playback of an actor
    /// </summary>
    public interface IDialogueActorAudioStrategy
    {
        /// <summary>
        /// Gets the current time of the sayline
        /// </summary>
        float CurrentTopicTime { get; }

        /// <summary>
        /// Gets a boolean indicating whether or not the line is currently being played
        /// </summary>
        bool IsPlaying { get; }

        /// <summary>
        /// Gets a boolean indicateing whether or not the line is done getting played
        /// </summary>
        bool IsDonePlaying { get; }

        /// <summary>
        /// Tells the object to start playing the specified audioclip
        /// </summary>
        /// <param name="clip">the audioclip that should be played</param>
        void PlayAudioClip(AudioClip clip);

        /// <summary>
        /// Tells the object to stop playing the current clip
        /// </summary>
        void Stop();

        /// <summary>
        /// Allows the pitch of the clip to be modified
        /// </summary>
        /// <param name="pitch">the new pitch of the clip</param>
        void SetPitch(float pitch);

        /// <summary>
        /// Tells the object to remove the assigned clip (if there is one)
        /// </summary>
        void ClearClip();
    }
}
