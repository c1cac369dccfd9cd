/*
 * On Awake, detaches this object to the scene root and, if enabled, resets it to the origin with
 * no rotation and unit scale.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class UnParentOnAwake : MonoBehaviour
    {
        [SerializeField]
        private bool _resetTransform = true;

        private void Awake()
        {
            // With no parent, local values equal world values, so the reset below places the
            // object at the world origin.
            transform.SetParent(null);

            if (_resetTransform)
            {
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                transform.localScale = Vector3.one;
            }
        }
    }
}
