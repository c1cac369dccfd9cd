/*
 * Menu window that shows the current user and, when the user provider supports switching, a button
 * to switch user. The provider is cached from the game-behaviour initialized event in Awake. Open,
 * OnUpdate and the click handler use it without a null check, so that event must have fired before
 * the window opens. Open adds the click listener and Close removes it, keeping one listener per
 * opening.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class UserMenuWindowBehaviour : BaseMenuWindowBehaviour
    {
        [SerializeField]
        private Transform bannerControlsParent;

        [SerializeField]
        private Button changeUserButton;

        [SerializeField]
        private LocalizedText currentUserText;

        private IUserProvider userProvider;

        protected override int SelfMenuStateID
        {
            get { return 34; }
        }

        protected override int BackMenuStateID
        {
            get { return 32; }
        }

        protected override GameObject DefaultSelectedGameObject
        {
            get
            {
                return changeUserButton.gameObject;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            GameBehaviour.SubscribeGameBehaviourInitializedEvent((gameBehaviour) =>
            {
                userProvider = gameBehaviour.UserProvider;
            });
        }

        public override void Open()
        {
            base.Open();

            bannerControlsParent.gameObject.SetActive(true);
            // When switching is not supported, the button is hidden and no listener is attached.
            changeUserButton.gameObject.SetActive(userProvider.SupportsSwitchUser);

            if (userProvider.SupportsSwitchUser)
            {
                changeUserButton.onClick.AddListener(OnChangeUserButtonClick);
            }
        }

        public override void Close()
        {
            base.Close();

            bannerControlsParent.gameObject.SetActive(false);
            // The listener is removed unconditionally; Unity's RemoveListener does nothing if the
            // listener was never added.
            changeUserButton.onClick.RemoveListener(OnChangeUserButtonClick);
        }

        private void OnChangeUserButtonClick()
        {
            userProvider.SwitchUser();
        }

        public override int OnUpdate()
        {
            if (userProvider.SupportsSwitchUser)
            {
                // The text is rebuilt on every update, so a new user name after a switch shows up
                // without reopening the window.
                currentUserText.SetLocalization("{0}: {1}", new LocalizedString("CURRENT_USER", AVLocalization.interfaceLocalizationCategory), new StaticString(userProvider.UserName));
            }

            return base.OnUpdate();
        }
    }
}
