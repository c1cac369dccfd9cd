/*
 * Marks a straight ledge the character can hang from or climb, spanning _hangWidth along the
 * transform's right axis. Awake adds a trigger box below and behind the ledge line, sized by the
 * hang type. The IHangable methods convert between world positions and a fraction along the usable
 * span, which is inset by SIDE_MARGIN at each end (fraction 0 is Left and 1 is Right in
 * GetHangPosition).
 */
namespace Dravotec.AV_Origin
{
    using UnityEngine;

    public class HangableBehaviour : MonoBehaviour, IHangable
    {
        public enum EHangType
        {
            HangWithWall,
            HangWithoutWall,
            ClimbLedgeLow,
            ClimbLedgeHigh
        }

        /// <summary>
        /// Each end of the ledge loses this much of the usable hang length, so a width of 2 gives 2
        /// - 0.5 = 1.5.
        /// </summary>
        private const float SIDE_MARGIN = 0.25f;
        /// <summary>
        /// Trigger depth behind the ledge is 0.5 for the hang types and 0.75 for ledge climbs. The
        /// trigger is always 1.5 tall.
        /// </summary>
        private const float _triggerDistanceHang = 0.5f;
        private const float _triggerDistanceClimb = 0.75f;
        private const float _triggerHeight = 1.5f;

        [SerializeField]
        private EHangType _hangType;

        private Transform _transform;

        /// <summary>
        /// At the 0.5 minimum width the hang length is 0, so Left and Right coincide.
        /// </summary>
        [Header("Hang Settings")]
        [Range(0.5f, 1000)]
        [SerializeField]
        private float _hangWidth = 2.0f;

        // Properties
        public string SurfaceType
        {
            // Untagged objects report "Hang Stone"; any other tag is returned as the surface type.
            get { return tag == "Untagged" ? "Hang Stone" : tag; }
        }
        private Transform Transform
        {
            // Falls back to the component's transform while _transform is not cached yet, for
            // example when gizmos are drawn before Awake.
            get { return _transform == null ? transform : _transform; }
        }
        private Vector3 Left
        {
            // Left and Right are the ends of the usable span with margins removed. The NoMargin
            // pair covers the full width and is used only for gizmos.
            get { return Transform.position - Transform.right * GetHangLength() * 0.5f; }
        }
        private Vector3 Right
        {
            get { return Transform.position + Transform.right * GetHangLength() * 0.5f; }
        }
        private Vector3 LeftNoMargin
        {
            get { return Transform.position - Transform.right * _hangWidth * 0.5f; }
        }
        private Vector3 RightNoMargin
        {
            get { return Transform.position + Transform.right * _hangWidth * 0.5f; }
        }
        private Vector3 Forward
        {
            get { return Transform.forward; }
        }
        private Vector3 TriggerCenter
        {
            // In local space the box sits half its height below and half its depth behind the
            // pivot. With height 1.5 and depth 0.5, the center (0, -0.75, -0.25) puts the box's
            // top front edge on the ledge line.
            get { return new Vector3(0f, -_triggerHeight * 0.5f, -TriggerDistance * 0.5f); }
        }
        private Vector3 TriggerSize
        {
            get { return new Vector3(GetHangLength(), _triggerHeight, TriggerDistance); }
        }
        public EHangType HangType
        {
            get { return _hangType; }
        }
        private float TriggerDistance
        {
            get
            {
                switch (_hangType)
                {
                    case EHangType.HangWithWall:
                    case EHangType.HangWithoutWall:
                        return _triggerDistanceHang;
                    case EHangType.ClimbLedgeLow:
                    case EHangType.ClimbLedgeHigh:
                        return _triggerDistanceClimb;

                    default:
                        // Any enum value not listed throws, which also makes TriggerCenter,
                        // TriggerSize and Awake throw.
                        throw new System.NotImplementedException();
                }
            }
        }
        private void Awake()
        {
            _transform = GetComponent<Transform>();

            // BoxCollider center and size are in local units and get multiplied by the object's
            // scale. Dividing by lossyScale keeps the trigger at its intended world size; for
            // example, scale 2 on x turns a width of 1.5 into 0.75 local.
            var originalScale = Transform.lossyScale;

            var triggerCollider = gameObject.AddComponent<BoxCollider>();
            triggerCollider.isTrigger = true;
            triggerCollider.center = new Vector3(
                                         TriggerCenter.x / originalScale.x,
                                         TriggerCenter.y / originalScale.y,
                                         TriggerCenter.z / originalScale.z);
            triggerCollider.size = new Vector3(
                                         TriggerSize.x / originalScale.x,
                                         TriggerSize.y / originalScale.y,
                                         TriggerSize.z / originalScale.z);
        }
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.white;
            // White lines trace the trigger's back and downward extents at the full width; the
            // green line marks the whole ledge.
            Gizmos.DrawLine(LeftNoMargin, LeftNoMargin - Forward * TriggerDistance);
            Gizmos.DrawLine(RightNoMargin, RightNoMargin - Forward * TriggerDistance);
            Gizmos.DrawLine(LeftNoMargin, LeftNoMargin - Vector3.up * _triggerHeight);
            Gizmos.DrawLine(RightNoMargin, RightNoMargin - Vector3.up * _triggerHeight);
            Gizmos.color = Color.green;
            Gizmos.DrawLine(LeftNoMargin, RightNoMargin);
        }
        public float GetHangLength()
        {
            return _hangWidth - SIDE_MARGIN * 2f;
        }
        public float GetHorizontalDetectionDistance()
        {
            return TriggerDistance;
        }
        /// <summary>
        /// GetHangFraction and GetHangPosition both use the margined Left–Right segment, so a
        /// fraction from one can be fed to the other.
        /// </summary>
        public float GetHangFraction(Vector3 position)
        {
            return GeoMath.GetPositionOnLineSegment(Left, Right, position);
        }
        /// <summary>
        /// The ledge is straight, so forward and right are the same at every fraction and the
        /// argument is not used.
        /// </summary>
        public Vector3 GetHangForward(float fraction)
        {
            return Forward;
        }
        public Vector3 GetHangPosition(float fraction)
        {
            return Vector3.Lerp(Left, Right, fraction);
        }
        public Vector3 GetRight(float fraction)
        {
            return Transform.right;
        }
    }
}
