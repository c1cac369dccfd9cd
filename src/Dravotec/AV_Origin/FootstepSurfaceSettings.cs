/*
 * Maps surface names to footstep sounds and particle effects, built in Awake from the inspector
 * array. Each surface gets a clip cycler and, when it has a prefab, a pool of 10 particle
 * instances. Update advances every pool so finished effects are returned. GetAudio and
 * GetParticleSystem look a surface up by name and return null when nothing is available.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public class FootstepSurfaceSettings : MonoBehaviour
    {
        /// <summary>
        /// Hands out its clips in round-robin order, keeping the position between calls.
        /// </summary>
        private class AudioClipWrapper
        {
            private readonly AudioClip[] _clips;
            private int _currentClipIndex;

            public AudioClipWrapper(AudioClip[] clips)
            {
                if (clips == null)
                {
                    throw new ArgumentNullException("clips");
                }

                _clips = clips;
            }

            public AudioClip GetNextClip()
            {
                // An empty array returns null before the modulo, so a length of zero never reaches
                // the division.
                if (_clips.Length == 0)
                {
                    return null;
                }

                AudioClip result = _clips[_currentClipIndex];
                // With three clips, successive calls return index 0, 1, 2, then 0 again.
                _currentClipIndex = (_currentClipIndex + 1) % _clips.Length;

                return result;
            }
        }

        [System.Serializable]
        private class FootstepSettingsPerSurface
        {
            public string surfaceName;

            public AudioClip[] footstepSounds;

            public ParticleSystem particlePrefab;
        }

        [SerializeField] private FootstepSettingsPerSurface[] _footstepsPerSurface;

        private Dictionary<string, AudioClipWrapper> _footstepAudioPerSurfaceDict;
        private Dictionary<string, ParticleObjectPool> _footstepParticlesPerSurfaceDict;

        private List<ParticleObjectPool> _particlePools;

        void Awake()
        {
            _footstepAudioPerSurfaceDict = new Dictionary<string, AudioClipWrapper>();
            _footstepParticlesPerSurfaceDict = new Dictionary<string, ParticleObjectPool>();

            _particlePools = new List<ParticleObjectPool>();

            for (int i = 0; i < _footstepsPerSurface.Length; ++i)
            {
                // Dictionary.Add throws on a duplicate surface name, which stops Awake before
                // later entries are added.
                _footstepAudioPerSurfaceDict.Add(_footstepsPerSurface[i].surfaceName,
                    new AudioClipWrapper(_footstepsPerSurface[i].footstepSounds));

                // A surface without a prefab still gets an entry, holding null, so its lookup
                // succeeds and GetParticleSystem returns null.
                ParticleObjectPool particlePool = _footstepsPerSurface[i].particlePrefab == null
                    ? null
                    : new ParticleObjectPool(_footstepsPerSurface[i].particlePrefab, 10);

                if (particlePool != null)
                {
                    // Only real pools go into the list, so Update needs no null checks.
                    _particlePools.Add(particlePool);
                }

                _footstepParticlesPerSurfaceDict.Add(_footstepsPerSurface[i].surfaceName, particlePool);
            }
        }


        void Update()
        {
            for (int i = 0; i < _particlePools.Count; ++i)
            {
                _particlePools[i].Update();
            }
        }

        public AudioClip GetAudio(string surfaceName)
        {
            AudioClipWrapper wrapper;
            if (_footstepAudioPerSurfaceDict.TryGetValue(surfaceName, out wrapper))
            {
                return wrapper.GetNextClip();
            }

            // An unknown surface is logged on every call, and the caller gets no clip.
            Debug.LogWarning("No footsteps configured for surface " + surfaceName);

            return null;
        }

        public ParticleSystem GetParticleSystem(string surfaceName)
        {
            ParticleObjectPool ps;
            if (_footstepParticlesPerSurfaceDict.TryGetValue(surfaceName, out ps))
            {
                if (ps != null)
                {
                    return ps.GetParticleSystem();
                }
            }

            return null;
        }
    }
}
