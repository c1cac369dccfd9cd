using UnityEngine;

namespace Dravotec.AV_Origin {
    //Serializes an animator state on save
    public class AnimatorSerializer : AVSerializableBehaviour
    {
        [SerializeField]
        protected Animator _animator;

        [SerializeField]
        protected int _layer;

        [SerializeField]
        private string _uniqueId;

        [SerializeField]
        [Header("Serialization Settings")]
        private bool _serialize = true;

        protected virtual void Awake()
        {
            if (_serialize)
            {
            }
        }
        /// <summary>
        /// Restores a saved state on the configured layer, starting it at the given normalized
        /// time.
        /// </summary>
        protected void Play(int hash, float normalizedTime)
        {
            _animator.Play(hash, _layer, normalizedTime);
        }

        /// <summary>
        /// Records the current state of the configured layer under _uniqueId, storing its full path
        /// hash and normalized time.
        /// </summary>
        protected override void OnSave(AVSavedCheckpointTO saveData)
        {
            //This entire behaviour can be disabled by this serialization flag
            if (!_serialize)
            {
                return;
            }

            //There is a case when the same uniqueId may be serializable by a different component
            if (saveData.animatorStates.ContainsKey(_uniqueId))
            {
                return;
            }

            var info = _animator.GetCurrentAnimatorStateInfo(_layer);

            saveData.animatorStates.Add(_uniqueId, new AnimatorStateTO
            {
                currentStateHash = info.fullPathHash,
                normalizedTime = info.normalizedTime
            });
        }

        protected override void OnLoad(AVSavedCheckpointTO saveData) { }
        /// <summary>
        /// The restore waits until after the level has loaded so that the animator exists to play
        /// the saved state.
        /// </summary>
        protected override void OnLoadPostLevelLoad(AVSavedCheckpointTO saveData)
        {
            //This entire behaviour can be disabled by this serialization flag
            if (!_serialize)
            {
                return;
            }

            //if this id cannot be found, maybe a different component saved it
            if (!saveData.animatorStates.ContainsKey(_uniqueId))
            {
                return;
            }

            Play(saveData.animatorStates[_uniqueId].currentStateHash, saveData.animatorStates[_uniqueId].normalizedTime);
        }
    }
}
