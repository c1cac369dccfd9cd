/*
 * Watches for a pushable crate reaching a platform target, then parents it there and runs the
 * configured commands once. Update does nothing until the gameplay-started callback supplies the
 * pushable controller. After that, a crate inside the radius while the player is still mounted
 * forces a dismount, and only an unmounted crate in range is attached to the target.
 */
using System.Collections.Generic;
using UnityEngine;
using Dravotec.Common.Pushables;

namespace Dravotec.AV_Origin
{
	public class LuzCratePuzzleElevatorBehaviour: MonoBehaviour
	{
		private const float _radius = .4f;

		[SerializeField] private Transform _targetTransform;

		[SerializeField] private Transform _crate;

		[SerializeField] private List<CommandBehaviour> _cratePlacedCorrectly;

		private IPushableController _pushableController;
		private ICondition _crateOnPlatformCondition;
		private bool _isOnPlatform;
		/// <summary>
		/// Counts how long the crate has sat in range while mounted. The else branch resets it
		/// every frame the crate is out of range or already placed, so the 0.25 seconds must be
		/// continuous.
		/// </summary>
		private float _correctTimer = 0.0f;

		private void Awake()
		{
			_crateOnPlatformCondition = new TransformInRangeCondition(_targetTransform, _radius, _crate);
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
			{
				_pushableController = gameState.PushableControllerBehaviour.PushableController;
			});
		}

		private void Update()
		{
			if (_pushableController == null)
			{
				return;
			}
			
			if (!_isOnPlatform && _crateOnPlatformCondition.Passes)
			{
				if (_pushableController.IsMounted)
				{
					_correctTimer += Time.deltaTime;
					if(_correctTimer > .25f)
					{
						_pushableController.Dismount();
					}
				}
				else
				{
					_isOnPlatform = true;
					_crate.SetParent(_targetTransform);

					for (int i = 0; i < _cratePlacedCorrectly.Count; i++)
					{
						_cratePlacedCorrectly[i].Execute();
					}
				}
			}
			else
			{
				_correctTimer = 0.0f;
			}
		}

		private void OnDrawGizmos()
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(_targetTransform.position, _radius);
		}
	}
}
