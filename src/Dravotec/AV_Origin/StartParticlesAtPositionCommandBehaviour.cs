/*
 * Moves each listed particle system to the position transform's current world position, then plays
 * it. The effects appear wherever that transform is at the moment of execution.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class StartParticlesAtPositionCommandBehaviour : CommandBehaviour {

        [SerializeField]
        private Transform _positionTransform = null;
        [SerializeField]
        private ParticleSystem[] _particleSystems = null;

        void Awake() {
            for(int i = 0; i < _particleSystems.Length; i++) {
		
            }
        }

        protected override void DoExecute() {
            for(int i = 0; i < _particleSystems.Length; i++) {
                Transform particleTransform = _particleSystems[i].transform;
                particleTransform.position = _positionTransform.position;
                _particleSystems[i].Play();
            }
        }
    }
}
