/*
 * Plays every particle system in the serialized array when executed, in array order, without
 * moving them from where they are.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class StartParticlesCommandBehaviour : CommandBehaviour {

        [SerializeField]
        private ParticleSystem[] _particleSystems = null;

        void Awake() {
            for(int i = 0; i < _particleSystems.Length; i++) {
		
            }
        }

        protected override void DoExecute() {
            for(int i = 0; i < _particleSystems.Length; i++) {
                _particleSystems[i].Play();
            }
        }
    }
}
