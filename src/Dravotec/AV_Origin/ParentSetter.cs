/*
 * Attaches this object under a configured parent at Start and places it at that container's local
 * position and rotation offsets.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ParentSetter : MonoBehaviour
    {
        [SerializeField]
        private TransformOffsetContainer _parent;

        private void Start()
        {
            transform.SetParent(_parent.Transform);
            transform.localPosition = _parent.Position;
            transform.localRotation = _parent.Rotation;
        }
    }
}
