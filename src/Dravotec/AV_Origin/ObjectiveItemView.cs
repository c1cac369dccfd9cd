/*
 * Shows one objective as a list entry that fades in after Initialize. When the objective's
 * completed state changes, the entry plays an image animation, then fades out and destroys its own
 * game object. Update does the fading at a fixed rate in both directions. Destruction unsubscribes
 * from the objective and raises OnViewDestroyedEvent so the owner can drop the entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Dravotec.AV_Origin
{
    public class ObjectiveItemView : MonoBehaviour
    {
        /// <summary>
        /// Seconds for a full fade between alpha 0 and 1.
        /// </summary>
        private const float _fadeTime = 0.5f;

        [Header("Components")]
        [SerializeField]
        private LocalizedText _titleLocalization;

        [SerializeField]
        private AnimatedImage _animatedImage;

        [SerializeField]
        private CanvasGroup _canvasGroup;

        private ObjectiveModel _objective;

        private bool _initialized;
        private bool _completed;

        public event ContextEventHandler<ObjectiveItemView> OnViewDestroyedEvent;

        private void Awake()
        {
            // Starts invisible so Update can fade it in once Initialize has run.
            _canvasGroup.alpha = 0;
        }

        private void OnDestroy()
        {
            if (_objective != null)
            {
                _objective.OnCompletedStateChangedEvent -= HandleCompletedStateChangedEvent;
            }

            EventHelper.RaiseEvent<ObjectiveItemView>(this, OnViewDestroyedEvent);
        }

        public void Initialize(ObjectiveModel objective)
        {
            if (_objective != null)
            {
                // Each view binds to one objective only; a second call throws.
                throw new InvalidOperationException("Cannot Initialize when already Initialized.");
            }

            _objective = objective;
            _objective.OnCompletedStateChangedEvent += HandleCompletedStateChangedEvent;

            _titleLocalization.SetLocalization(_objective.Title);

            _initialized = true;
        }

        private void Update()
        {
            if (!_initialized) return;

            // With deltaTime 0.1 the alpha moves by 0.2 per frame, up while incomplete and down
            // once completed, clamped to 0..1.
            float change = (Time.deltaTime / _fadeTime) * (_completed ? -1 : 1);
            _canvasGroup.alpha = Mathf.Clamp01(_canvasGroup.alpha + change);

            // Once faded out after completion the whole game object is destroyed, which runs
            // OnDestroy and its notification.
            if (_completed && _canvasGroup.alpha <= 0.001f)
            {
                Destroy(this.gameObject);
            }
        }

        private void HandleCompletedStateChangedEvent(ObjectiveModel objective)
        {
            // Any state change, including a change back to incomplete, starts the animation; a
            // change while it is already playing is ignored.
            if (!_animatedImage.IsPlaying)
            {
                _animatedImage.OnAnimationFinishedEvent += HandleAnimationFinishedEvent;
                _animatedImage.Play();
            }
        }

        private void HandleAnimationFinishedEvent(object sender, EventArgs e)
        {
            // Fade-out begins only after the animation ends, and the handler unhooks itself so it
            // runs once per play.
            _animatedImage.OnAnimationFinishedEvent -= HandleAnimationFinishedEvent;
            _completed = true;
        }
    }
}
