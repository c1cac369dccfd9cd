/*
 * Fires pooled bullets in bursts at a target transform. It has no Update of its own and only acts
 * when the helper picks the pistol and calls OnUpdate. A burst needs more than
 * _timeBetweenShooting seconds of cooldown, which builds up only while the burst condition fails,
 * and the target within range. Each burst fires a random number of shots with a random 0.1–0.5 s
 * gap, each aimed with random horizontal noise and carrying the vehicle's impulse. When the burst
 * ends, the cooldown restarts.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class PistolBehaviour : MonoBehaviour
    {
        [SerializeField]
        private int _minNumberOfShots;
        [SerializeField]
        private int _maxNumberOfShots;

        [SerializeField]
        private float _timeBetweenShooting;

        [SerializeField]
        private float _maxShootingRange;

        [SerializeField]
        private Transform _source;
        [SerializeField]
        private Transform _target;

        [SerializeField]
        private BulletBehaviour _bullet;

        [SerializeField]
        private JamesMineCartWeaponryHelper _weaponryHelper;

        [SerializeField]
        private AudioClip fireSound;
        [SerializeField]
        private AudioSource audioSource;

        private List<BulletBehaviour> _bullets;

        private int _shotsCount;
        private int _numberOfShots;

        private float _timeTillNextShot;

        private float _elapsedTimeBetweenBullets;

        private float _elapsedTimeBetweenShooting;

        private void Awake()
        {
            if (_source == null)
            {
                throw new NullReferenceException("_source");
            }

            if (_target == null)
            {
                throw new NullReferenceException("_target");
            }

            if (_bullet == null)
            {
                throw new NullReferenceException("_bullet");
            }
        }

        private void Start()
        {
            _bullets = new List<BulletBehaviour>();

            // Creates one bullet instance per possible shot, so a burst can fire
            // _bullets[_shotsCount] directly without allocating.
            for (var i = 0; i < _maxNumberOfShots; ++i)
            {
                // Deactivating the template before Instantiate makes every copy start inactive.
                _bullet.gameObject.SetActive(false);

                var bulletInstance = Instantiate(_bullet) as BulletBehaviour;

                if (bulletInstance != null)
                {
                    bulletInstance.GetComponent<Renderer>().enabled = false;

                    _bullets.Add(bulletInstance);
                }
            }
        }

        public void OnUpdate()
        {
            if (!enabled)
            {
                return;
            }

            if ((_elapsedTimeBetweenShooting > _timeBetweenShooting) && (IsTargetInRange()))
            {
                _elapsedTimeBetweenBullets += Time.deltaTime;

                if (_numberOfShots == 0)
                {
                    // Int Random.Range excludes the maximum, so a burst has _minNumberOfShots to
                    // _maxNumberOfShots - 1 shots.
                    _numberOfShots = UnityEngine.Random.Range(_minNumberOfShots, _maxNumberOfShots);
                }

                // Zero means no gap has been chosen yet; a new gap is rolled for each shot.
                if (_timeTillNextShot == 0)
                {
                    _timeTillNextShot = UnityEngine.Random.Range(0.1f, 0.5f);
                }

                if (_elapsedTimeBetweenBullets > _timeTillNextShot)
                {
                    var randomizedDirection = CreateRandomizedTargetDirection();
                    var firePosition = GetFirePosition(randomizedDirection);

                    _bullets[_shotsCount].Fire(firePosition, randomizedDirection, _weaponryHelper.Impuls);
                    audioSource.PlayOneShot(fireSound);

                    _elapsedTimeBetweenBullets = 0.0f;
                    _timeTillNextShot = 0.0f;

                    _shotsCount++;
                }

                // The burst is over: the counters reset and the cooldown starts again from zero.
                if (_shotsCount == _numberOfShots)
                {
                    _shotsCount = 0;
                    _numberOfShots = 0;

                    _elapsedTimeBetweenShooting = 0.0f;
                }
            }
            else
            {
                _elapsedTimeBetweenShooting += Time.deltaTime;
            }
        }

        private Vector3 GetFirePosition(Vector3 randomizedDirection)
        {
            // Moves the spawn point along the shot direction by half the bullet template's z
            // scale.
            return _source.transform.position + (randomizedDirection * _bullet.transform.localScale.z * 0.5f);
        }

        private Vector3 GetDirection()
        {
            var direction = (_target.position - _source.position).normalized;
            
            return direction;
        }

        private Vector3 CreateRandomizedTargetDirection()
        {
            // x and z each get a size of 0.1–0.2 and a random sign, since Range(0, 2) gives 0 or
            // 1, mapped to -1 or +1. y stays 0, so the spread is only horizontal before
            // normalizing.
            var randomizeedOffset = new Vector3((UnityEngine.Random.Range(0.1f, 0.2f) * (UnityEngine.Random.Range(0, 2) * 2 - 1)), 0.0f, UnityEngine.Random.Range(0.1f, 0.2f) * (UnityEngine.Random.Range(0, 2) * 2 - 1));
            
            var directionWithNoise = (GetDirection() + randomizeedOffset).normalized;

            return directionWithNoise;
        }

        private bool IsTargetInRange()
        {
            var distance = _source.position - _target.position;

            return distance.magnitude < _maxShootingRange;
        }
    }
}
