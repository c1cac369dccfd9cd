/*
 * Drives a sleeping-mount sequence once the mount reports that its enter animation has finished.
 * Update then runs the repeated commands every 15 seconds and waits for a stand-up, either when a
 * timer expires or on forward input or a stand-up button while no input-blocking conversation
 * runs. Standing up dismounts if the mount is still mounted and runs the exit commands. The
 * conversation controller is only set after gameplay starts.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
public class OxfordSleepingMountBehaviour : MonoBehaviour
{
	private const float _repeatTime = 15f;
	private const string _forwardAxisName = "MovementZ";
	private readonly string[] _standUpButtons = new string[] { "Jump", "ThrowWhip", "Interact", "GrappleExitPull" };

	[SerializeField]
	private bool _standupAutomatic;

	[SerializeField]
	private AIMount _mount;

	[SerializeField]
	private CommandBehaviour[] _repeatedCommands;

	[SerializeField]
	private CommandBehaviour[] _exitCommands;

	private bool _isMounted;

	/// <summary>
	/// Seconds before an automatic stand-up, counted down by Update only while mounted.
	/// </summary>
	private float _standupTime = 1f;

	/// <summary>
	/// Starts at zero, so the repeated commands fire on the first mounted frame and then every 15
	/// seconds.
	/// </summary>
	private float _repeatTimeLeft;

	private IConversationController _conversationController;

	public bool StandUpButtonPressed
	{
		get
		{
			for (int i = 0; i < _standUpButtons.Length; i++)
			{
				if (InputCacher.GetButton(_standUpButtons[i], false))
				{
					return true;
				}
			}
			return false;
		}
	}

	private void Awake()
	{
		_mount.OnEnterAnimationFinishedEvent += HandleMountEnteredEvent;
	}

	private void Start()
	{
		GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState)
			{
				_conversationController = gameState.ConversationController;
			}
		);
	}

	private void OnDestroy()
	{
		_mount.OnEnterAnimationFinishedEvent -= HandleMountEnteredEvent;
	}

	private void Update()
	{
		if (!_isMounted)
		{
			return;
		}
		_repeatTimeLeft -= Time.deltaTime;
		if (_repeatTimeLeft <= 0.0f)
		{
			_repeatTimeLeft = _repeatTime;
			
			for (int i = 0; i < _repeatedCommands.Length; i++)
			{
				_repeatedCommands[i].Execute();
			}
		}

		if (!_standupAutomatic)
		{
			// The controller stays null until gameplay starts, so manual stand-up cannot happen
			// before then.
			if (_conversationController != null
				&& (!_conversationController.ConversationInProgress || !_conversationController.Conversation.BlocksInput)
				&& (InputCacher.GetAxis(_forwardAxisName) > 0.5f || StandUpButtonPressed))
			{
				StandUp();
			}
		}
		else
		{
			_standupTime -= Time.deltaTime;
			if (_standupTime <= 0.0f)
			{
				StandUp();
			}
		}
	}

	private void StandUp()
	{
		if (_mount.IsMounted)
		{
			_mount.Dismount(false);
		}
		_isMounted = false;
		
		for (int i = 0; i < _exitCommands.Length; i++)
		{
			_exitCommands[i].Execute();
		}
	}

	private void HandleMountEnteredEvent(IAIMount mount)
	{
		_isMounted = true;
	}
}
}
