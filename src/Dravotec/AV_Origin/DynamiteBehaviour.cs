/*
 * Moves a thrown dynamite from a start point toward a target over _travelTime seconds along a
 * straight line, lifted by _heightCurve to form an arc. Once it travels past the target distance
 * it explodes. It plays the impact sound, moves _explosion to its position, plays all of its
 * particle systems and triggers the screen shake. From then on it checks each frame and destroys
 * itself once no particle system is playing. Throw must be called before Update moves anything.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class DynamiteBehaviour : MonoBehaviour
    {
        [SerializeField]
        private GameObject _explosion;

        [SerializeField]
        private AnimationCurve _heightCurve;

        [SerializeField]
        private ShakeScreenCommandBehaviour shakeScreenBehaviour;

        [SerializeField]
        private AudioClip impactSound;
        [SerializeField]
        private AudioSource audioSource;

        private ParticleSystem[] _particleSystems;
        private float _speed;
        private float _traveledDistance;
        private float _totalDistance;
        private bool _hasPlayedExplosion;
        private float _travelTime = 1.5f;
        private Vector3 _horizonPosition;
        private Vector3 _from;
        private Vector3 _direction;

        public float TravelTime
        {
            get
            {
                return _travelTime;
            }
        }

        // Use this for initialization
        void Start ()
        {
            // Collects the particle systems once, so Explode can start them and later poll them.
            _particleSystems = _explosion.GetComponentsInChildren<ParticleSystem>();
        }

        public void Throw(Vector3 from, Vector3 to)
        {
            _from = from;
            _direction = (to - from).normalized;
            _horizonPosition = from;
            _totalDistance = Vector3.Distance(from, to);
            // Example: 6 units over 1.5 seconds gives a speed of 4 units per second.
            _speed = _totalDistance / _travelTime;
        }

        // Update is called once per frame
        void Update ()
        {
            // Before Throw both distances are zero, so neither branch runs.
            if(_direction != Vector3.zero)
            {
                Travel();
            }

            if (_traveledDistance > _totalDistance)
            {
                // Zeroing the direction stops travel. The traveled distance stays above the total,
                // so Explode keeps running each frame and drives the cleanup branch.
                _direction = Vector3.zero;
                Explode();
            }
        }

        void Travel()
        {
            _horizonPosition += _direction * _speed * Time.deltaTime;
            _traveledDistance = Vector3.Distance(_from, _horizonPosition);
            // The lift is the curve value at the progress fraction times 4. Example: a value of
            // 0.5 halfway gives 2 units above the line. Progress can slightly exceed 1 on the
            // final frame.
            transform.position = new Vector3(_horizonPosition.x, _horizonPosition.y + _heightCurve.Evaluate(_traveledDistance / _totalDistance) * 4f, _horizonPosition.z);
        }

        void Explode()
        {
            if (!_hasPlayedExplosion)
            {
                audioSource.PlayOneShot(impactSound);
                _explosion.transform.position = transform.position;

                for (int i = 0; i < _particleSystems.Length; i++)
                {
                    _particleSystems[i].Play();
                }

                Debug.Log("alotaa executes");
                shakeScreenBehaviour.Execute();

                _hasPlayedExplosion = true;
            }
            else
            {
                // Stays false only when every particle system has stopped.
                bool atLeastThereIsOneExplosionNotFinished = false;
                for (int i = 0; i < _particleSystems.Length; i++)
                {
                    if (_particleSystems[i].isPlaying)
                    {
                        atLeastThereIsOneExplosionNotFinished = true;
                    }
                }

                if (!atLeastThereIsOneExplosionNotFinished)
                {
                    DestroyImmediate(gameObject);
                }
            }
        }
    }
}
