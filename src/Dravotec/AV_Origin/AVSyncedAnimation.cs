using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// AVSyncedAnimation - This class allows you to play at certain time in the animation clip.
    /// </summary>
	public class AVSyncedAnimation : AnimatorSerializer
	{
        [SerializeField]
        [Header("Animator Settings")]
		private string _statePath = "Base Layer.";
        [SerializeField]
        private AnimationClip _clip;

        protected override void Awake()
		{
            base.Awake();
		}

        /// <summary>
        /// time is in seconds and is turned into a normalized 0..1 position: a 2-second clip at
        /// time 1 plays from 0.5. _clip must be set and non-zero in length.
        /// </summary>
        public void Play(float time)
        {
            // The full path such as "Base Layer.Jump" must be stored in _statePath, since only
            // that string is hashed.
            Play(Animator.StringToHash(_statePath), time / _clip.length);
        }
	}
}
