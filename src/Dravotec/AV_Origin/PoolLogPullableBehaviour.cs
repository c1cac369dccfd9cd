/*
 * Links a PoolLogPullable to a physics log. Awake creates the pullable and subscribes to its pull
 * event, and OnDestroy unsubscribes. Each pull pushes the rigidbody once and ends the controller's
 * pull if one is running. The controller is only assigned when gameplay starts, so it can still be
 * null before then.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class PoolLogPullableBehaviour : PullableBehaviour
	{
		[SerializeField]
		private Vector3 _pullDirection = new Vector3(0.0f, 0.0f,1.0f);
		public float _pullForce = 10.0f;
		
		[SerializeField]
		private Rigidbody               _rigidBody;
		
		private IPullable               _pullable;
		private IPullableController     _controller;

		public override IPullable Pullable
		{
			get { return _pullable; }
		}

		private void Awake()
		{
			_pullable = new PoolLogPullable();
			_pullable.OnPullEvent += HandlePullEvent;
		}

		protected override void Start()
		{
			base.Start();
			GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
			{
				_controller = gameState.PullableController;
			});
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_pullable.OnPullEvent -= HandlePullEvent;
		}

		private void HandlePullEvent(object sender, EventArgs e)
		{
			// The impulse is direction times force, for example (0,0,1) * 10 gives 10 along world
			// z. It is applied 0.25 units above the body's position, so it can also add some spin.
			_rigidBody.AddForceAtPosition(_pullDirection * _pullForce, _rigidBody.transform.position + new Vector3(0.0f, 0.25f, 0.0f), ForceMode.Impulse);
			
			if (_controller != null && _controller.IsPulling)
				_controller.StopPull();
		}

		protected override void OnLoadedCompleted()
		{
		}
	}
}
