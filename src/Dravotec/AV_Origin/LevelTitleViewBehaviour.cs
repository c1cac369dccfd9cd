/*
 * Shows the active level's title when gameplay starts, as a timed sequence run in Update. The
 * sequence is a 2 second delay, a 1 second fade in, 3 seconds fully shown and a 1 second fade out,
 * after which the root is deactivated. The progress value from 0 to 1 is smoothed, then applied as
 * the canvas group alpha and, inverted, as a dissolve material value. The title is skipped when
 * gameplay starts during a checkpoint load that is not a new-level checkpoint.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class LevelTitleViewBehaviour : MonoBehaviour
    {
        private enum TitleState
        {
            StartDelay, FadeIn, WaitDelay, FadeOut, Disabled,
        }

        private const float _showStartDelay = 2f;
        private const float _fadeDuration = 1f;
        private const float _showTitleDuration = 3f;

        /// <summary>
        /// When set, the text keeps whatever localization key it already has instead of taking the
        /// level's key.
        /// </summary>
        [SerializeField]
        private bool overrideLocKey;

        [Header("Components")]
        [SerializeField]
        private GameObject _levelTitleRoot;

        [SerializeField]
        private CanvasGroup _levelTitleCanvasGroup;

        [SerializeField]
        private Image _dissolveImage;

        [SerializeField]
        private LocalizedText _localizedText;

        private GameInfo _gameInfo;
        private LevelsBehaviour _levelsBehaviour;
        private TitleState _state = TitleState.Disabled;
        /// <summary>
        /// 0 means hidden and 1 fully shown; the value rises during FadeIn and falls during
        /// FadeOut.
        /// </summary>
        private float _fadeProgress;
        /// <summary>
        /// Seconds left in the current StartDelay or WaitDelay phase.
        /// </summary>
        private float _waitTimeLeft;

        private void Awake()
        {
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _gameInfo = gameState.GameInfo;
                _levelsBehaviour = gameState.GameBehaviour.levelsBehaviour;

                // Starts hidden so nothing shows before the start delay ends.
                SetProgress(0f);

                if (gameState.GameBehaviour.CheckpointManager.IsLoading == false || gameState.GameBehaviour.CheckpointManager.IsLoadingNewLevelCheckpoint)
                {
                    ShowLevelTitle();
                }
            });
        }

        private void Update()
        {
            switch (_state)
            {
                case TitleState.StartDelay:
                    _waitTimeLeft -= Time.deltaTime;
                    // Leftover negative time is dropped, and the fade in starts from progress 0 on
                    // the next frame.
                    if (_waitTimeLeft <= 0f)
                    {
                        _state = TitleState.FadeIn;
                    }
                    break;
                case TitleState.FadeIn:
                    _fadeProgress += Time.deltaTime / _fadeDuration;
                    if (_fadeProgress >= 1f)
                    {
                        _state = TitleState.WaitDelay;
                        // Clamped to 1 so the fade out takes the full duration.
                        _fadeProgress = 1f;
                        _waitTimeLeft = _showTitleDuration;
                    }
                    break;
                case TitleState.WaitDelay:
                    _waitTimeLeft -= Time.deltaTime;
                    if (_waitTimeLeft <= 0f)
                    {
                        _state = TitleState.FadeOut;
                    }
                    break;
                case TitleState.FadeOut:
                    _fadeProgress -= Time.deltaTime / _fadeDuration;
                    if (_fadeProgress <= 0f)
                    {
                        _state = TitleState.Disabled;
                        // Once the state is Disabled, SetProgress below is skipped for this frame.
                        // Hiding the root takes the place of applying the final value.
                        _levelTitleRoot.SetActive(false);
                    }
                    break;
                case TitleState.Disabled:
                    break;
                default:
                    break;
            }

            if (_state != TitleState.Disabled)
            {
                // Clamped after smoothing, so alpha and dissolve stay within 0 to 1 whatever the
                // curve returns.
                SetProgress(Mathf.Clamp01(SmoothInterpolate.interpolate(_fadeProgress)));
            }
        }

        private void ShowLevelTitle()
        {
            _state = TitleState.StartDelay;
            _fadeProgress = 0f;
            _waitTimeLeft = _showStartDelay;
            _levelTitleRoot.SetActive(true);

            if (_gameInfo != null && _levelsBehaviour != null && !overrideLocKey)
            {
                // The null-conditional gives a null key when no level matches the active level ID.
                _localizedText.SetLocalization(_levelsBehaviour.GetLevelByID(_gameInfo.ActiveLevelID)?.LevelLocalizationKey);
            }
        }

        private void SetProgress(float progess)
        {
            _levelTitleCanvasGroup.alpha = progess;
            // Dissolve runs opposite to alpha: progress 0.25 gives alpha 0.25 and _DissolveAmount
            // 0.75. materialForRendering is the material the Graphic actually draws with.
            _dissolveImage.materialForRendering.SetFloat("_DissolveAmount", 1f - progess);
        }
    }
}
