/*
 * Runs the press-start screen, which boots the platform user service, logs in a user and loads the
 * savegame and user settings, then leaves for language selection or the title screen. Open picks
 * the entry point from the provider's state. The steps are chained through completion events and
 * callbacks, and each handler unsubscribes itself. Handlers only set a flag, which OnUpdate turns
 * into a state request once no fade runs; a failure turns saving off but still leads to the title
 * screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace Dravotec.AV_Origin
{
public class IntroPressStartMenuWindowBehaviour : BaseMenuWindowBehaviour
{
    [SerializeField] private GameObject _audioRoot;
    [SerializeField] private MenuBackgroundBehaviour _menuBackgroundBehaviour;
    [SerializeField] private MenuBannerBehaviour _menuBannerBehaviour;
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private GameObject _loadingIcon;
    [SerializeField] private GameObject _pcStartRoot;
    [SerializeField] private GameObject _xboxStartRoot;
    [SerializeField] private GameObject _ps4StartRoot;

    private IUserProvider userProvider;
    private SavegameManager<AVSaveGameTO> savegameManager;
    private UserSettings userSettings;

    /// <summary>
    /// The asynchronous handlers set these flags, and OnUpdate clears each one after issuing its
    /// request.
    /// </summary>
    private bool goToStart;
    private bool goToLanguageSelect;

    protected override int SelfMenuStateID { get { return (int)EStateList.INTRO_PRESS_START; } }
    protected override int BackMenuStateID { get { return SelfMenuStateID; } }
    protected override GameObject DefaultSelectedGameObject { get { return null; } }

    protected override void Awake()
    {
        base.Awake();

        // The PC prompt is shown and the console prompts are hidden here, and nothing in this
        // class changes them later.
        _pcStartRoot.gameObject.SetActive(true);
        _xboxStartRoot.gameObject.SetActive(false);
        _ps4StartRoot.gameObject.SetActive(false);

    }

    private void Start()
    {
        GameBehaviour.SubscribeGameBehaviourInitializedEvent((gameState) =>
        {
            userProvider = gameState.UserProvider;
            savegameManager = gameState.SavegameManager;
            userSettings = gameState.UserSettings;
        });
    }

    public override void Open()
    {
        base.Open();

        _menuBackgroundBehaviour.TransitionToVisible();
        _menuBannerBehaviour.TransitionToCenter();

        // There are three entry points: wait for boot and then log in, load the savegame for an
        // existing user, or log in now.
        if (!userProvider.HasBooted)
        {
            Debug.Log("userProvider Boot()");
            userProvider.BootCompletedEvent += BootCompletedEvent;
        }
        else if (userProvider.HasUser)
        {
            Debug.Log("userProvider has booted and has user; go to start");

            LoadSavegame();
        }
        else
        {
            Debug.Log("userProvider has booted: login user");

            LoginUser();
        }
    }

    public override void Close()
    {
        base.Close();
    }

    public override int OnUpdate()
    {
        // The loading icon follows the provider's processing state, and the canvas group is shown
        // only while the provider asks for input.
        _loadingIcon.SetActive(userProvider.IsProcessing);
        _canvasGroup.gameObject.SetActive(userProvider.IsRequestingInput);

        // Language selection is checked first; each request waits until the fade-in ends so that
        // SetNextMenuState does not drop it.
        if (goToLanguageSelect && !IsTransitioning)
        {
            _transitionOutTime = 0.2f;
            SetNextMenuState((int)EStateList.LANGUAGE_SELECT);
            goToLanguageSelect = false;
        }
        else if (goToStart && !IsTransitioning)
        {
            // A 2 s fade-out spans the slow background and banner transitions started below, and
            // the audio root is switched on as the move begins.
            _transitionOutTime = 2f;
            SetNextMenuState((int)EStateList.TITLE_SCREEN);

            _audioRoot.SetActive(true);
            _menuBackgroundBehaviour.TransitionToHiddenSlow();
            _menuBannerBehaviour.TransitionToLeft();
            goToStart = false;
        }

        return base.OnUpdate();
    }

    private void BootCompletedEvent(object sender, System.EventArgs e)
    {
        Debug.Log("userProvider boot completed: request user");
        userProvider.BootCompletedEvent -= BootCompletedEvent;

        LoginUser();
    }

    private void LoginUser()
    {
        // Removing before adding keeps at most one subscription when LoginUser runs again;
        // removing a handler that is not subscribed does nothing.
        userProvider.UserLoginCompletedEvent -= HandleUserLoginCompletedEvent;
        userProvider.UserLoginCompletedEvent += HandleUserLoginCompletedEvent;

        if (!userProvider.IsLoggingInUser)
        {
            userProvider.LoginUser();
        }
        else
        {
            Debug.LogError("Cannot LoginUser: Already logging in user");
        }
    }

    private void HandleUserLoginCompletedEvent(object sender, UserLoginCompletedEventArgs e)
    {
        Debug.Log("userProvider request user completed; Succes: " + e.Success);
        userProvider.UserLoginCompletedEvent -= HandleUserLoginCompletedEvent;

        // A failed login turns saving off and skips loading, going straight to the title screen.
        savegameManager.SavingDisabled = !e.Success;

        if (e.Success)
        {
            LoadSavegame();
        }
        else
        {
            Debug.Log("Saving is disabled");
            goToStart = true;
        }
    }

    private void LoadSavegame()
    {
        Debug.Log("Loading savegame");
        savegameManager.LoadingCompletedEvent += SavegameLoadingCompletedEvent;
        savegameManager.LoadSavegame();
    }

    private void SavegameLoadingCompletedEvent(object sender, LoadingCompletedEventArgs e)
    {
        Debug.Log("SavegameLoadingCompletedEvent: go to start");
        savegameManager.LoadingCompletedEvent -= SavegameLoadingCompletedEvent;

        if (e.Success)
        {
            savegameManager.SavingDisabled = false;
            // The settings callback decides whether the window goes to language selection or the
            // title screen.
            userSettings.LoadSavedSettings(OnUserSettingsLoaded);
        }
        else
        {
            Debug.LogWarning("Savegame loading failed: saving is now disabled");
            savegameManager.SavingDisabled = true;

            goToStart = true;
        }
    }

    private void OnUserSettingsLoaded(bool success, bool saveExisted)
    {
        // A new settings save enables saving and a failed load disables it; an existing save
        // leaves the flag as the savegame load set it.
        if (success && !saveExisted)
        {
            Debug.Log("New save user settings created");
            savegameManager.SavingDisabled = false;
        }
        else if (!success)
        {
            Debug.LogWarning("Failed to load user settings; saving is now disabled");
            savegameManager.SavingDisabled = true;
        }

        // The language screen is used only when the game enables the selector and no language is
        // stored.
        if (GameBehaviour.GetGameBehaviour().IsUsingLanguageSelector && !userSettings.Language.IsSet)
        {
            Debug.Log("No language found in User Settings; going to language select screen");
            goToLanguageSelect = true;
        }
        else
        {
            goToStart = true;
        }
    }

    public override void OnTransitionInProgress(float progress)
    {
        base.OnTransitionInProgress(progress);

        _canvasGroup.alpha = progress;
    }

    public override void OnTransitionOutProgress(float progress)
    {
        base.OnTransitionOutProgress(progress);

        // Fades ten times faster than the window: the alpha is 0.5 at progress 0.05 and reaches 0
        // at 0.1, which is 0.2 s of a 2 s fade-out.
        _canvasGroup.alpha = 1f - (progress * 10);
    }
}
}
