/*
 * Stops each particle system in the serialized array when executed; this is the counterpart of the
 * start-particles behaviour.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class StopParticlesCommandBehaviour : CommandBehaviour {
        [SerializeField]
        private ParticleSystem[] _particleSystems = null;

        void Awake() {
            for(int i = 0; i < _particleSystems.Length; i++) {
		
            }
        }

        protected override void DoExecute() {
            for(int i = 0; i < _particleSystems.Length; i++) {
                _particleSystems[i].Stop();
            }
        }
    }
}
