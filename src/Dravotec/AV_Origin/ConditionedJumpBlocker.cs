/*
 * Once gameplay starts, registers a check with the player controller's jump-input blockers, and
 * removes the check on destroy.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
public class ConditionedJumpBlocker : MonoBehaviour
{
	[SerializeField]
	private Condition[] _conditions;

	private PlayerController _playerController;

	private void Start()
	{
		GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState)
			{
				_playerController = gameState.GameplayBehaviour.playerController;
				_playerController.AddJumpInputBlocker(JumpBlocked);
			}
		);
	}

	private void OnDestroy()
	{
		if (_playerController != null)
		{
			_playerController.RemoveJumpInputBlocker(JumpBlocked);
		}
	}

	/// <summary>
	/// Returns true only when every condition passes, including when the array is empty; the first
	/// failing condition returns false.
	/// </summary>
	private bool JumpBlocked()
	{
		for (int i = 0; i < _conditions.Length; i++)
		{
			if (!_conditions[i].Passes)
			{
				return false;
			}
		}
		return true;
	}
}
}
