/*
 * Drives the grapple prop carried on the character. Two ParentEquippable instances share one root
 * transform: one places it for whip throws and one for ziplining. Each moves the root between its
 * own equipped offsets and the shared stored offsets. When gameplay starts it subscribes to whip,
 * zipline and grapple-motion animation events, and each handler equips or stores the matching
 * equippable, snapping instantly when a blend is already running. The IEquippable members forward
 * only to the whip equippable, while OnUpdate advances both. Each frame it also swaps between the
 * box and hand-hook hand meshes and mirrors the GrappleEnabled setting onto the grapple object.
 */
using UnityEngine;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin {
    public class GrappleBehaviour : SocketBehaviour, IEquippable {
        #region Serialized Fields

        private const string _equipAnimatorStatePath = "ThrowGrapple.Throwing";
        private const string _storeAnimatorStatePath = "ThrowGrapple.Idle";
        private const float _equipAnimationFraction = 0.10f;
        private const float _storeAnimationFraction = 0.65f;

        private const int _animationLayerID = 2;

        [SerializeField]
        [Header("Components")]
        private Animator _characterAnimator;

        [SerializeField]
        private GameObject _grappleBoxRoot;

        [SerializeField]
        private GameObject _equippableRoot;

        [SerializeField]
        private GameObject _boxHandMeshObject;

        [SerializeField]
        private GameObject _handHookMeshObject;

        [SerializeField]
        private GameObject _physicsHolder;

        [SerializeField]
        private ChildObjectFinderBehaviour _childObjectFinder;

        [SerializeField]
        private string _grappleObjectName;

        [SerializeField]
        [Header("Settings")]
        private TransformOffsetContainer _whipEquippedTransformOffsets;

        [SerializeField]
        private TransformOffsetContainer _ziplineEquippedTransformOffsets;

        [SerializeField]
        private TransformOffsetContainer _storedTransformOffsets;

        [SerializeField]
        private TransformOffsetContainer _physicsTransformParent;

        [SerializeField]
        private float _equipBlendTime;

        #endregion

        #region Private Fields

        private IEquippable _ziplineEquippable;

        private IEquippable _whipEquippable;

        private IWhipModel _whipModel;

        private IZiplineController _ziplineController;

        private GameObject _grappleObject;

        private GrappleCharacterMotionState _grappleState;

        private GameMechanicsSettings _gameMechanicsSettings;

        #endregion

        public override Transform SocketingTransform {
            get {
                return _grappleBoxRoot.transform;
            }
        }

        protected override void Awake() {
            base.Awake();

            // worldPositionStays is false, so the holder keeps its local position, rotation and
            // scale relative to the new parent rather than its world pose.
            _physicsHolder.transform.SetParent(_physicsTransformParent.Transform, false);

            // The whip and zipline equippables differ only in their equipped offsets. Both share
            // _storedTransformOffsets and _equipBlendTime.
            _ziplineEquippable = new ParentEquippable(_equippableRoot.transform, _ziplineEquippedTransformOffsets, _storedTransformOffsets, _equipBlendTime);
            _whipEquippable = new ParentEquippable(_equippableRoot.transform, _whipEquippedTransformOffsets, _storedTransformOffsets, _equipBlendTime);

            // The whip equippable starts stored without a blend, so the first LateUpdate shows the
            // box mesh and hides the hook mesh.
            _whipEquippable.StoreInstant();

            // Looked up once by name. Update assumes the result is non-null once the gameplay
            // settings are available.
            _grappleObject = _childObjectFinder.GetObject(_grappleObjectName);
        }

        void Start() {
            // Every event source here comes from the game state, so these fields stay null until
            // gameplay starts. That is why OnDestroy checks each one for null before
            // unsubscribing.
            GameBehaviour.SubscribeGameplayStartedEvent(gameState => {
                _whipModel = gameState.WhipBehaviour.WhipModel;
                _grappleState = gameState.MainCharacterMotionSystem.GrappleMotionState;
                _ziplineController = gameState.ZiplineBehaviour.ZiplineController;

                // Subscribe to whip events
                _whipModel.OnBeginThrowEvent += HandleStartedThrowEvent;
                _whipModel.OnReturnCompletedEvent += HandleReturnedGrappleEvent;

                // Subscribe to zipline events
                _ziplineController.OnAtachedEvent += HandleZiplineAttachedEvent;
                _ziplineController.OnDetachedEvent += HandleZiplineDetachedEvent;

                _gameMechanicsSettings = gameState.GameplayBehaviour.gameMechanicsSettings;

                _grappleState.OnThrowAnimStartedEvent += HandleThrowAnimStartedEvent;
                _grappleState.OnAirThrowAnimStartedEvent += HandleAirThrowAnimStartedEvent;
            });
        }

        /// <summary>
        /// Besides unsubscribing, it explicitly destroys both hand mesh objects. The null checks
        /// cover the case where the component is destroyed before gameplay started.
        /// </summary>
        private void OnDestroy() {
            if (_whipModel != null) {
                // Unsubscribe from whip events
                _whipModel.OnBeginThrowEvent -= HandleStartedThrowEvent;
                _whipModel.OnReturnCompletedEvent -= HandleReturnedGrappleEvent;
            }

            if (_ziplineController != null) {
                // Unsubscribe from zipline events
                _ziplineController.OnAtachedEvent -= HandleZiplineAttachedEvent;
                _ziplineController.OnDetachedEvent -= HandleZiplineDetachedEvent;
            }

            if (_boxHandMeshObject != null) {
                Destroy(_boxHandMeshObject);
            }

            if(_handHookMeshObject != null) {
                Destroy(_handHookMeshObject);
            }

            if(_grappleState != null) {
                _grappleState.OnThrowAnimStartedEvent -= HandleThrowAnimStartedEvent;
                _grappleState.OnAirThrowAnimStartedEvent -= HandleAirThrowAnimStartedEvent;
            }
        }

        private void Update() {
            OnUpdate();
            // _gameMechanicsSettings is null before gameplay starts, which skips this check.
            // SetActive is called only when the object's active state differs from GrappleEnabled.
            if(_gameMechanicsSettings != null && _grappleObject.activeSelf != _gameMechanicsSettings.GrappleEnabled) {
                _grappleObject.SetActive(_gameMechanicsSettings.GrappleEnabled);
            }
        }

        private void LateUpdate() {
            // The hook mesh shows while the whip equippable reports equipped, and the box mesh
            // shows otherwise. Each SetActive runs only when the current state is wrong; for
            // example, if the whip is equipped while the box is still active, the box is turned
            // off and nothing else changes.
            var useHandHookMesh = _whipEquippable.IsEquipped;

            if(useHandHookMesh == _boxHandMeshObject.activeSelf) {
                _boxHandMeshObject.SetActive(!useHandHookMesh);
            }

            if(useHandHookMesh != _handHookMeshObject.activeSelf) {
                _handHookMeshObject.SetActive(useHandHookMesh);
            }
        }

        #region IEquippable

        /// <summary>
        /// The IEquippable interface exposes only the whip equippable; the zipline equippable is
        /// driven solely by the zipline attach and detach events.
        /// </summary>
        public bool IsEquipped {
            get {
                return _whipEquippable.IsEquipped;
            }
        }

        public bool IsTransitioningEquipped {
            get {
                return _whipEquippable.IsTransitioningEquipped;
            }
        }

        public void Equip() {
            _whipEquippable.Equip();
        }

        public void EquipInstant() {
            _whipEquippable.EquipInstant();
        }

        public void Store() {
            _whipEquippable.Store();
        }

        public void StoreInstant() {
            _whipEquippable.StoreInstant();
        }

        /// <summary>
        /// Called from Update every frame. Both equippables need this call to advance their equip
        /// and store blends.
        /// </summary>
        public void OnUpdate() {
            _whipEquippable.OnUpdate();
            _ziplineEquippable.OnUpdate();
        }

        #endregion

        /// <summary>
        /// When a throw begins, starts a blended equip if the whip is not equipped. If it already
        /// counts as equipped but is still blending, it finishes the blend at once.
        /// </summary>
        private void HandleStartedThrowEvent(object sender, System.EventArgs e) {
            if (!_whipEquippable.IsEquipped) {
                _whipEquippable.Equip();
            }
            else if (_whipEquippable.IsTransitioningEquipped) {
                _whipEquippable.EquipInstant();
            }
        }

        /// <summary>
        /// Mirrors the throw handler once the whip has returned: a blended store, or an instant
        /// store if a blend is still running.
        /// </summary>
        private void HandleReturnedGrappleEvent(object sender, System.EventArgs e) {
            if (_whipEquippable.IsEquipped) {
                _whipEquippable.Store();
            }
            else if (_whipEquippable.IsTransitioningEquipped) {
                _whipEquippable.StoreInstant();
            }
        }

        /// <summary>
        /// Applies the same rule as HandleStartedThrowEvent, but is triggered by the grapple motion
        /// state's throw animation.
        /// </summary>
        private void HandleThrowAnimStartedEvent(object sender, System.EventArgs e) {
            if (!_whipEquippable.IsEquipped) {
                _whipEquippable.Equip();
            }
            else if (_whipEquippable.IsTransitioningEquipped) {
                _whipEquippable.EquipInstant();
            }
        }

        /// <summary>
        /// If the whip is already equipped, this first pulls it back instantly when it has not
        /// returned, then stores and re-equips without blending so the prop snaps back to its
        /// equipped pose. In every other case it equips instantly.
        /// </summary>
        private void HandleAirThrowAnimStartedEvent(object sender, System.EventArgs e) {
            if (_whipEquippable.IsEquipped) {
                if (_whipModel.IsReturned == false) {
                    _whipModel.ReturnInstant();
                }
                StoreInstant();
                EquipInstant();
            }
            else {
                if (_whipEquippable.IsTransitioningEquipped) {
                    EquipInstant();
                }
                else {
                    EquipInstant();
                }
            }
        }

        /// <summary>
        /// Zipline attach and detach follow the same equip and store rules as the whip handlers,
        /// applied to the zipline equippable.
        /// </summary>
        private void HandleZiplineAttachedEvent(IZiplineController controller) {
            if (!_ziplineEquippable.IsEquipped) {
                _ziplineEquippable.Equip();
            }
            else if (_ziplineEquippable.IsTransitioningEquipped) {
                _ziplineEquippable.EquipInstant();
            }
        }

        private void HandleZiplineDetachedEvent(IZiplineController controller) {
            if (_ziplineEquippable.IsEquipped) {
                _ziplineEquippable.Store();
            }
            else if (_ziplineEquippable.IsTransitioningEquipped) {
                _ziplineEquippable.StoreInstant();
            }
        }
    }
}
