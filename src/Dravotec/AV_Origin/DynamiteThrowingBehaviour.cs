/*
 * Throws a new copy of the dynamite prefab at intervals whenever another component calls OnUpdate.
 * Each throw aims where _weaponryHelper predicts the target will be after the dynamite's travel
 * time plus 0.6 seconds. The next wait is _timeBetweenThrowing plus a new random 0.3 to 1.0
 * seconds.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class DynamiteThrowingBehaviour : MonoBehaviour
    {
        [SerializeField]
        private float _timeBetweenThrowing;

        [SerializeField]
        private float _maxThrowingRange;

        [SerializeField]
        private Transform _source;

        [SerializeField]
        private Transform _target;

        [SerializeField]
        private JamesMineCartWeaponryHelper _weaponryHelper;

        [SerializeField]
        private DynamiteBehaviour _dynamite;

        private float _randomDelay;

        private float _elapsedTimeBetweenThrowing;

        // Use this for initialization
        void Awake()
        {
            // Prefab check
            if (_dynamite == null)
            {

                // Fails in Awake when no dynamite prefab is assigned.
                throw new System.NullReferenceException("_grenade");
            }
        }

        public void OnUpdate()
        {
            // Time builds up only through OnUpdate calls. The first throw comes after
            // _timeBetweenThrowing alone, since _randomDelay starts at zero.
            if (_elapsedTimeBetweenThrowing > _timeBetweenThrowing + _randomDelay)
            {
                ThrowGrenade();
                _elapsedTimeBetweenThrowing = 0;
            }
            else
            {
                _elapsedTimeBetweenThrowing += Time.deltaTime;
            }
        }

        private void ThrowGrenade()
        {
            DynamiteBehaviour newDynamite = Instantiate(_dynamite);
            // The copy is activated before Throw starts it moving.
            newDynamite.gameObject.SetActive(true);
            newDynamite.Throw(_source.position, _weaponryHelper.TargetPositionOverTime(_dynamite.TravelTime + 0.6f));
            _randomDelay = Random.Range(0.3f, 1.0f);
        }
    }
}
