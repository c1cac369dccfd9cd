namespace Dravotec.AV_Origin
{
    using System;
    using UnityEngine;

    #region Event Handlers

    /// <summary>
    /// Event arguments for Animator's events.
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class AnimatorEventArgs : EventArgs
    {
        //________________________________________________________________________________________
        //	Public Properties
        //________________________________________________________________________________________  

        /// <summary>
        /// Gets the animator.
        /// </summary>
        /// <value>
        /// The animator.
        /// </value>
        public Animator Animator { get; private set; }

        //________________________________________________________________________________________
        //	Constructor
        //________________________________________________________________________________________

        /// <summary>
        /// Initializes a new instance of the <see cref="AnimatorEventArgs"/> class.
        /// </summary>
        /// <param name="animator">The animator.</param>
        /// <exception cref="System.ArgumentNullException">animator</exception>
        public AnimatorEventArgs(Animator animator)
        {
            // Events reuse one args instance, so the animator has to be known and non-null when it
            // is built.
            if (null == animator)
            {
                throw new ArgumentNullException("animator");
            }

            this.Animator = animator;
        }
    }

    #endregion

    #region AnimatorWrapper

    /// <summary>
    /// Wraps an animator with events to support the sharing of an animator
    /// between many objects (for optimization purposes).
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class AnimatorWrapper : MonoBehaviour
    {
        //________________________________________________________________________________________
        //	Public Variables
        //________________________________________________________________________________________  

        /// <summary>
        /// Occurs when the user calls IK methods on the animator.
        /// </summary>
        public event EventHandler<AnimatorEventArgs> OnAnimatorIKEvent;

        /// <summary>
        /// Occurs when the animator moves.
        /// </summary>
        public event EventHandler<AnimatorEventArgs> OnAnimatorMoveEvent;

        public event EventHandler<EventArgs> OnThrowEvent;

        public event EventHandler<EventArgs> OnPickupEvent;

        public event EventHandler<EventArgs> OnAnimationDoneEvent;

        //________________________________________________________________________________________
        //	Private Variables			
        //________________________________________________________________________________________  

        // Backing variable for Animator property.
        private Animator _animator;

        // This wrappers layer wrappers.
        private AnimatorLayerWrapper[] _layerWrappers;

        // Contains the animator event args; this prevents us from allocating memory
        // every time the event is raised.
        private AnimatorEventArgs _cachedAnimatorEventArgs;

        //________________________________________________________________________________________
        //	Public Properties
        //________________________________________________________________________________________  

        /// <summary>
        /// Gets the animator attached to the <see cref="GameObject"/>.
        /// </summary>
        public Animator Animator
        {
            // Caches the component lookup on first access. The ?? operator bypasses Unity's
            // overloaded null check, so a destroyed animator is not fetched again.
            get
            {
                // Cache and return the animator; assuming that the animator is tied to
                // this gameobject.
                return this._animator ?? (this._animator = base.GetComponent<Animator>());
            }
        }

        //________________________________________________________________________________________
        //	Functions
        //________________________________________________________________________________________  

        /// <summary>
        /// Awake callback.
        /// </summary>
        private void Awake()
        {
            // The args are built once here and reused for every IK and move event, which avoids a
            // per-frame allocation.
            this._cachedAnimatorEventArgs = new AnimatorEventArgs(this.Animator);

            // Creates one wrapper per animator layer, so the valid indices for GetLayerWrapper are
            // 0 to layerCount - 1.
            this._layerWrappers = new AnimatorLayerWrapper[this.Animator.layerCount];

            for (int i = 0; i < this._layerWrappers.Length; ++i)
            {
                this._layerWrappers[i] = new AnimatorLayerWrapper(this.Animator, i);
            }
        }

        /// <summary>
        /// LateUpdate callback.
        /// </summary>
        private void LateUpdate()
        {
            for (int i = 0; i < this._layerWrappers.Length; ++i)
            {
                this._layerWrappers[i].OnLateUpdate();
            }
        }
        /// <summary>
        /// Valid only after Awake; an out-of-range layer throws IndexOutOfRangeException.
        /// </summary>
        public AnimatorLayerWrapper GetLayerWrapper(int layer)
        {
            return this._layerWrappers[layer];
        }

        /// <summary>
        /// OnAnimatorIK callback.
        /// </summary>
        private void OnAnimatorIK()
        {
            EventHelper.RaiseEvent<AnimatorEventArgs>(this, this.OnAnimatorIKEvent, this._cachedAnimatorEventArgs);
        }

        /// <summary>
        /// OnAnimatorMove callback.
        /// </summary>
        private void OnAnimatorMove()
        {
            EventHelper.RaiseEvent<AnimatorEventArgs>(this, this.OnAnimatorMoveEvent, this._cachedAnimatorEventArgs);
        }

        /// <summary>
        /// Called by an animation event of this name, so renaming this method breaks the clips that
        /// use it.
        /// </summary>
        private void ThrowEvent()
        {
            EventHelper.RaiseEvent<EventArgs>(this, this.OnThrowEvent, EventArgs.Empty);
        }

        /// <summary>
        /// Called by an animation event of this name.
        /// </summary>
        private void Pickup()
        {
            EventHelper.RaiseEvent<EventArgs>(this, this.OnPickupEvent, EventArgs.Empty);
        }

        /// <summary>
        /// Called by an animation event of this name.
        /// </summary>
        private void AnimationDone()
        {
            EventHelper.RaiseEvent<EventArgs>(this, this.OnAnimationDoneEvent, EventArgs.Empty);
        }
    }
    #endregion
}
