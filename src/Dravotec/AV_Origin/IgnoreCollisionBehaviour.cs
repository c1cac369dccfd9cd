/*
 * On Awake, turns off physics collisions between this object's collider and each collider in the
 * first list, then turns them back on for each collider in the second. A collider in both lists
 * ends up not ignored, because the second loop runs last.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class IgnoreCollisionBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Collider[] _ignoredColliders;

        [SerializeField]
        private Collider[] _nonIgnoredColliders;

        private void Awake()
        {
            Collider collider = GetComponent<Collider>();

            for (int i = 0; i < _ignoredColliders.Length; i++)
            {
                Physics.IgnoreCollision(_ignoredColliders[i], collider, true);
            }

            for (int i = 0; i < _nonIgnoredColliders.Length; i++)
            {
                Physics.IgnoreCollision(_nonIgnoredColliders[i], collider, false);
            }
        }
    }
}
