/*
 * A projectile that moves each frame along a set direction. When it touches its assigned target
 * collider, it plays an impact sound and hides its renderer. Fire sets the direction, re-enables
 * the renderer, activates the object and places it at the start pose.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class BulletBehaviour : MonoBehaviour
    {
        [SerializeField]private AudioClip _impactSound;
        [SerializeField]private AudioSource _audioSource;
        [SerializeField]
        private Collider _target;
        private float _speed = 400f;
        private Vector3 _impuls;
        private Vector3 _direction;

        void Update()
        {
            // Moves 400 units per second along the normalized direction, plus the impulse as a
            // fixed per-frame offset that is not scaled by frame time.
            transform.position += _direction.normalized * _speed * Time.deltaTime + _impuls;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other == _target)
            {
                _audioSource.PlayOneShot(_impactSound);
                // Only the renderer is hidden, so the object stays active and keeps moving.
                GetComponent<Renderer>().enabled = false;
            }
        }

        public void Fire(Vector3 startPos, Vector3 direction, Vector3 impuls)
        {
            _impuls = impuls;
            _direction = direction;
            GetComponent<Renderer>().enabled = true;

            gameObject.SetActive(true);
            transform.position = startPos;
            // Points the bullet's forward axis along its travel direction.
            transform.rotation = Quaternion.LookRotation(direction);

        }
    }
}
