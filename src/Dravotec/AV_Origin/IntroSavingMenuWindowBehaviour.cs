/*
 * Shows the saving notice during the intro. It waits for the saving HUD animation to finish, keeps
 * the window up for a further _windowTime seconds, then moves to the press-start screen. Open
 * snaps the background and banner into place and subscribes to the HUD's finished event, which
 * Close removes. OnUpdate starts the timer only after that event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dravotec.AV_Origin
{
public class IntroSavingMenuWindowBehaviour : BaseMenuWindowBehaviour
{
    [SerializeField] private MenuBackgroundBehaviour _menuBackgroundBehaviour;
    [SerializeField] private MenuBannerBehaviour _menuBannerBehaviour;
    [SerializeField] private CanvasGroup _textCanvasGroup;
    [SerializeField] private CanvasGroup _backgroundCanvasGroup;
    [SerializeField] private float _windowTime = 1f;

    protected override int SelfMenuStateID { get { return (int)EStateList.INTRO_SAVING; } }
    protected override int BackMenuStateID { get { return SelfMenuStateID; } }
    protected override GameObject DefaultSelectedGameObject { get { return null; } }

    private UserSettings _userSettings;
    private bool _savingAnimPlayed;

    private float _currentWindowProgress;

    private SavingHudBehaviour _savingHud;

    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        GameBehaviour.SubscribeGameBehaviourInitializedEvent((gameState) =>
        {
            _userSettings = gameState.UserSettings;
        });

        // Open and Close subscribe through this reference, so it must be set before the window
        // first opens.
        _savingHud = GameBehaviour.GetGameBehaviour().savingHudBehaviour;
    }

    public override void Open()
    {
        base.Open();

        _menuBackgroundBehaviour.SetVisible();
        _menuBannerBehaviour.SetCenter();

        _savingHud.OnAnimationFinishedEvent += HandleSavingAnimationFinishedEvent;

        _currentWindowProgress = 0f;
        // Reset on each Open so that a finished animation from an earlier visit does not start the
        // timer.
        _savingAnimPlayed = false;
    }

    public override void Close()
    {
        base.Close();

        _savingHud.OnAnimationFinishedEvent -= HandleSavingAnimationFinishedEvent;
    }

    public override int OnUpdate()
    {
        if (_savingAnimPlayed)
        {
            UpdateWindowProgress();
        }

        return base.OnUpdate();
    }

    private void UpdateWindowProgress()
    {
        // Uses scaled frame time; with the default of 1 s, the move is requested about one second
        // after the animation ends.
        _currentWindowProgress += Time.deltaTime / _windowTime;
        if (_currentWindowProgress >= 1f)
        {
            OpenNextScreen();
        }
    }

    private void OpenNextScreen()
    {
        // Runs on every update once the timer passes 1; while a fade runs, it returns and leaves
        // the request to a later update.
        if (IsTransitioning)
        {
            return;
        }

        if (_userSettings != null)
        {
            SetNextMenuState((int)EStateList.INTRO_PRESS_START);
        }
        else
        {
            SetNextMenuState((int)EStateList.INTRO_PRESS_START);
        }
    }

    public override void OnTransitionInProgress(float progress)
    {
        base.OnTransitionInProgress(progress);

        _textCanvasGroup.alpha = progress;
        // The background stays fully opaque during the fade-in and fades out only together with
        // the text when leaving.
        _backgroundCanvasGroup.alpha = 1f;
    }

    public override void OnTransitionOutProgress(float progress)
    {
        base.OnTransitionOutProgress(progress);

        _textCanvasGroup.alpha = 1f - progress;
        _backgroundCanvasGroup.alpha = 1f - progress;
    }

    private void HandleSavingAnimationFinishedEvent(object sender, System.EventArgs e)
    {
        _savingAnimPlayed = true;
    }
}
}
