/*
 * Fires bursts of pooled bullets from _source toward _target while the target is within
 * _maxShootingRange. Start fills a pool of _maxNumberOfShots inactive bullet copies. Update waits
 * _timeBetweenShooting, picks a random burst size, and fires one bullet every 0.1 to 0.5 seconds
 * with a small random sideways spread, playing the fire sound each time. After the burst it resets
 * the counters and waits again. Awake throws when the source, target or bullet is missing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class ShootingBehaviour : MonoBehaviour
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
        private AudioClip fireSound;

        [SerializeField]
        private AudioSource audioSource;

        private List<BulletBehaviour> _bullets;

        private int _shotsCount;

        // Amount off shots to do
        private int _numberOfShots;
        /// <summary>
        /// Zero means no delay has been picked for the next shot.
        /// </summary>
        private float _timeTillNextShot;
        private float _elapsedTimeBetweenBullets;
        private float _elapsedTimeBetweenShooting;

        // Use this for initialization
        void Awake()
        {
            // Prefab check
            if (_source == null)
            {
                throw new System.NullReferenceException("_source");
            }

            if (_target == null)
            {
                throw new System.NullReferenceException("_target");
            }

            if (_bullet == null)
            {
                throw new System.NullReferenceException("_bullet");
            }

        }

        void Start ()
        {
            _bullets = new List<BulletBehaviour>();
            for (int i = 0; i < _maxNumberOfShots; i++)
            {
                // Deactivating the template before each copy makes every copy start inactive. The
                // copies share the template's parent.
                _bullet.gameObject.SetActive(false);
                BulletBehaviour newBullet = Instantiate(_bullet);
                newBullet.transform.SetParent(_bullet.transform.parent, false);
                newBullet.GetComponent<Renderer>().enabled = false;
                _bullets.Add(newBullet);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (!this.enabled)
            {
                return;
            }

            // If the target leaves range mid-burst, the burst counters are kept. The gap timer is
            // already past its limit, so the burst resumes as soon as the target is back in range.
            if (_elapsedTimeBetweenShooting > _timeBetweenShooting && IsTargetInRange())
            {
                _elapsedTimeBetweenBullets += Time.deltaTime;
                if (_numberOfShots == 0)
                {
                    // The integer overload excludes the maximum, so the burst size ranges from
                    // _minNumberOfShots to _maxNumberOfShots - 1, keeping _shotsCount inside the
                    // pool. Example: min 2 and max 5 give 2, 3 or 4.
                    _numberOfShots = Random.Range(_minNumberOfShots, _maxNumberOfShots);
                }
                if (_numberOfShots == 0)
                {
                    // A zero burst size skips this frame and tries again next frame.
                    return;
                }
                if(_timeTillNextShot == 0)
                {
                    _timeTillNextShot = Random.Range(0.1f, 0.5f);
                }
                if (_elapsedTimeBetweenBullets> _timeTillNextShot)
                {
                    Vector3 randomizedDirection = CreateRandomizedTargetDirection();
                    Vector3 firePosition = GetFirePosition(randomizedDirection);
                    // Pooled bullets are reused by burst position, and Fire restarts whichever one
                    // is picked.
                    _bullets[_shotsCount].Fire(firePosition, randomizedDirection, Vector3.zero);
                    audioSource.PlayOneShot(fireSound);
                    _elapsedTimeBetweenBullets = 0;
                    _timeTillNextShot = 0;
                    _shotsCount++;
                }
                // Ending the burst also zeroes the gap timer, so the next burst waits a full
                // _timeBetweenShooting.
                if (_shotsCount == _numberOfShots)
                {
                    _shotsCount = 0;
                    _numberOfShots = 0;
                    _elapsedTimeBetweenShooting = 0;
                }
            }
            else
            {
                _elapsedTimeBetweenShooting += Time.deltaTime;
            }
        }

        private Vector3 GetFirePosition(Vector3 randomizedDirection)
        {
            // Starts the bullet half its z-scale ahead of the source along the fire direction.
            return _source.transform.position + (randomizedDirection * _bullet.transform.localScale.z * 0.5f);
        }

        private Vector3 GetDirection()
        {
            return (_target.position - _source.position).normalized;
        }

        private Vector3 CreateRandomizedTargetDirection()
        {
            // Each horizontal component is 0.1 to 0.2 with a random sign, since Range(0, 2) * 2 -
            // 1 yields -1 or +1. Example: (0,0,1) plus (0.15,0,-0.1) becomes (0.15,0,0.9) before
            // normalizing.
            Vector3 randomVector = new Vector3(
                Random.Range(0.1f, 0.2f) * (Random.Range(0, 2) * 2 - 1),
                0,
                Random.Range(0.1f, 0.2f) * (Random.Range(0, 2) * 2 - 1));

            return (GetDirection() + randomVector).normalized;
        }

        private bool IsTargetInRange()
        {
            return (_source.position - _target.position).magnitude < _maxShootingRange;
        }
    }
}
