/*
 * On Awake, moves this object under the configured transform and sets its local position and
 * rotation to the stored offset.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ParentOnAwake : MonoBehaviour
    {
        [SerializeField]
        private TransformOffsetContainer _parent;

        private void Awake()
        {
            transform.parent = _parent.Transform;
            transform.localPosition = _parent.Position;
            transform.localRotation = _parent.Rotation;
        }
    }
}
