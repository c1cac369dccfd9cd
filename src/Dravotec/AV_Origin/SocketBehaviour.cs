using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Attaches the socketing transform to a configured parent with a position and rotation offset.
    /// </summary>
    public class SocketBehaviour : MonoBehaviour
    {
        [SerializeField]
        private TransformOffsetContainer _socketTransformOffsets;

        public virtual Transform SocketingTransform { get { return transform; } }

        /// <summary>
        /// Reparents in Awake, so the object is attached before any Start runs. The offsets are
        /// local to the new parent.
        /// </summary>
        protected virtual void Awake()
        {
            var socketingTransform = SocketingTransform;
            socketingTransform.SetParent(_socketTransformOffsets.Transform);
            socketingTransform.localPosition = _socketTransformOffsets.Position;
            socketingTransform.localRotation = _socketTransformOffsets.Rotation;
        }
    }
}
