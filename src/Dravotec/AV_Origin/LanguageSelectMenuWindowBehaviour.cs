/*
 * Shows a single language option built from the user settings and leaves for the title screen when
 * the player confirms. Open creates a fresh option view under the settings parent, and Close saves
 * the settings and destroys that view, so each visit gets its own instance. While no dialog is
 * open, OnUpdate keeps the option selected and turns the select input into a TITLE_SCREEN request,
 * along with the background and banner transitions.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dravotec.AV_Origin
{
public class LanguageSelectMenuWindowBehaviour : BaseMenuWindowBehaviour
{

    [SerializeField] private GameObject optionsSettingsParent;
    [SerializeField] private MenuOptionView optionPrefab;

    [SerializeField] private MenuBackgroundBehaviour menuBackgroundBehaviour;
    [SerializeField] private MenuBannerBehaviour menuBannerBehaviour;
    [SerializeField] private CanvasGroup canvasGroup;

    protected override int SelfMenuStateID { get { return (int)EStateList.LANGUAGE_SELECT; } }
    /// <summary>
    /// Equal to the own ID, so GoBack causes no state change here.
    /// </summary>
    protected override int BackMenuStateID { get { return (int)EStateList.LANGUAGE_SELECT; } }
    protected override GameObject DefaultSelectedGameObject { get { return languageOption != null ? languageOption.gameObject : null; } }

    private UserSettings userSettings;
    private MenuOptionView languageOption;

    protected override void Awake()
    {
        base.Awake();

        GameBehaviour.SubscribeGameBehaviourInitializedEvent((gameBehaviour) =>
        {
            userSettings = gameBehaviour.UserSettings;
        });
    }

    public override void Open()
    {
        // base.Open runs before the option exists, so the selection it takes from
        // DefaultSelectedGameObject is null; OnUpdate selects the option afterwards.
        base.Open();

        languageOption = Instantiate(optionPrefab);

        Transform trans = languageOption.transform;
        trans.SetParent(optionsSettingsParent.transform, false);
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;

        languageOption.Initialize(userSettings.Language, false);
        languageOption.SetSelected(true);
    }

    public override void Close()
    {
        base.Close();
        // The settings, including the chosen language, are saved before the option view is
        // destroyed.
        userSettings.SaveCurrentSettings(true);

        languageOption.SetSelected(false);

        Destroy(languageOption.gameObject);
        languageOption = null;
    }

    public override int OnUpdate()
    {
        if (!GameBehaviour.GetGameBehaviour().dialogController.IsOpen && languageOption != null)
        {
            // Forcing the selection each frame keeps input on the one option even if another
            // object was selected.
            EventSystem.current.SetSelectedGameObject(languageOption.gameObject);

            if (InputCacher.GetButtonDown("NavigationSelect", true))
            {
                SetNextMenuState((int)EStateList.TITLE_SCREEN);
                menuBackgroundBehaviour.TransitionToHiddenSlow();
                menuBannerBehaviour.TransitionToLeft();
            }
        }

        return base.OnUpdate();
    }

    public override void OnTransitionInProgress(float progress)
    {
        base.OnTransitionInProgress(progress);

        canvasGroup.alpha = progress;
    }

    public override void OnTransitionOutProgress(float progress)
    {
        base.OnTransitionOutProgress(progress);

        // Fades ten times faster than the window, reaching 0 at a tenth of the fade-out.
        canvasGroup.alpha = 1f - (progress * 10);
    }
}
}
