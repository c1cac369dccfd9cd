/*
 * Plays a clip whenever a tile is rotated. Rotate ignores the tile itself, stays silent if either
 * the audio source or the clip is null, and is virtual.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class AudioLabyrinthRotationStrategy : ILabyrinthRotationStrategy
    {
        private readonly AudioSource _audioSource;
        private readonly AudioClip _audioClip;

        public AudioLabyrinthRotationStrategy(AudioSource audioSource, AudioClip audioClip)
        {
            _audioSource = audioSource;
            _audioClip = audioClip;
        }

        public virtual void Rotate(ILabyrinthTile tile)
        {
            if (_audioSource != null && _audioClip != null)
            {
                _audioSource.PlayOneShot(_audioClip);
            }
        }
    }
}
