/*
 * Pools a fixed number of copies of one particle prefab, all created inactive in the constructor.
 * GetParticleSystem activates and returns the first free copy, or null when all copies are taken.
 * Update has to be called regularly to free copies that are no longer playing, by marking them
 * inactive and disabling them.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Dravotec.AV_Origin
{
    public class ParticleObjectPool
    {
        private ParticleSystem[] _poolInstances;
        /// <summary>
        /// This runs parallel to the instance array, and true means the copy at that index has been
        /// handed out.
        /// </summary>
        private bool[] _objectsActive;

        public ParticleObjectPool(ParticleSystem prefab, int count)
        {
            if (prefab == null)
            {
                throw new ArgumentNullException("prefab");
            }

            // A count of zero makes GetParticleSystem always return null, and a negative count
            // makes array creation throw.
            _poolInstances = new ParticleSystem[count];
            _objectsActive = new bool[count];

            for (int i = 0; i < count; ++i)
            {
                ParticleSystem obj = Object.Instantiate(prefab);
                obj.gameObject.SetActive(false);
                _poolInstances[i] = obj;
            }
        }

        public ParticleSystem GetParticleSystem()
        {
            for (int i = 0; i < _poolInstances.Length; ++i)
            {
                if (!_objectsActive[i])
                {
                    _objectsActive[i] = true;
                    // The caller needs to start playback before the next Update, because Update
                    // frees any active copy that is not playing.
                    _poolInstances[i].gameObject.SetActive(true);
                    return _poolInstances[i];
                }
            }

            // no objects available in the pool
            return null;
        }

        private void ReleaseParticleSystem(int index) {
            _objectsActive[index] = false;
            _poolInstances[index].gameObject.SetActive(false);
        }

        public void Update() {
            // See which objects of the particle systems are finished and can be released by the pool.
            for (int i = 0; i < _poolInstances.Length; ++i) {
                if (_objectsActive[i] && !_poolInstances[i].isPlaying) {
                    ReleaseParticleSystem(i);
                }
            }
        }
    }
}
