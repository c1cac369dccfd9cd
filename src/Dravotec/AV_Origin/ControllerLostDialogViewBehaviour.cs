/*
 * Shows or hides a dialog root as the user provider reports a lost or regained controller. It
 * records the current state in ControllerLostDialogShown so other code can read it. Start throws
 * if any serialized reference is missing. The provider subscription waits for the game behaviour
 * to finish initializing, so until then the dialog stays as it was set in the scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
	public class ControllerLostDialogViewBehaviour : MonoBehaviour
	{
		[SerializeField]
		private GameObject rootObject;

		[SerializeField]
		private Image xboxIconImage;

		[SerializeField]
		private Image ps4IconImage;

		private IUserProvider userProvider;

		public bool ControllerLostDialogShown { get; private set; }

		private void Start()
		{
			if (rootObject == null)
			{
				throw new ArgumentNullException("rootObject");
			}
			if (xboxIconImage == null)
			{
				throw new ArgumentNullException("xboxIconImage");
			}
			if (ps4IconImage == null)
			{
				throw new ArgumentNullException("ps4IconImage");
			}
			// Both platform icons start hidden.
			xboxIconImage.gameObject.SetActive(value: false);
			ps4IconImage.gameObject.SetActive(value: false);
			GameBehaviour.SubscribeGameBehaviourInitializedEvent(delegate(GameBehaviour gameBehaviour)
			{
				userProvider = gameBehaviour.UserProvider;
				userProvider.HasLostControllerChangedEvent += HandleHasLostControllerChangedEvent;
			});
		}

		private void OnDestroy()
		{
			// The provider is set only once the initialization callback has run, so a component
			// destroyed before that has nothing to unsubscribe.
			if (userProvider != null)
			{
				userProvider.HasLostControllerChangedEvent -= HandleHasLostControllerChangedEvent;
			}
		}

		private void HandleHasLostControllerChangedEvent(object sender, EventArgs e)
		{
			Debug.Log("HandleHasLostControllerChangedEvent HasLostController = " + userProvider.HasLostController);
			// The handler reads the provider's current flag rather than trusting the event, so
			// repeated events with the same value just reapply the same state.
			if (userProvider.HasLostController)
			{
				ShowControllerLostDialog();
			}
			else
			{
				HideControllerLostDialog();
			}
		}

		private void ShowControllerLostDialog()
		{
			ControllerLostDialogShown = true;
			rootObject.SetActive(value: true);
		}

		private void HideControllerLostDialog()
		{
			ControllerLostDialogShown = false;
			rootObject.SetActive(value: false);
		}
	}
}
