/*
 * Moves an object along this zipline to the rider's position and plays its child particle systems
 * while the rider is on this particular zipline. The gameplay zipline controller is fetched once
 * gameplay starts, and its attach and detach events toggle _isOnZipline. LateUpdate places and
 * orients the object from the controller's fraction along the zipline. Without _objectToMove
 * nothing is subscribed and there are no particles.
 */
using UnityEngine;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin
{
	[RequireComponent(typeof(IZiplineGetter))]
	public class ZiplineParticleView : MonoBehaviour
	{
		[SerializeField] Transform _objectToMove;

		ParticleSystem[] _particleSystems = new ParticleSystem[0];

		IZipline _zipline;
		IZiplineController _ziplineController;
		bool _isOnZipline;

		void Awake()
		{
			if (_objectToMove != null)
			{
				_particleSystems = _objectToMove.GetComponentsInChildren<ParticleSystem>();
				for (int i = 0; i < _particleSystems.Length; i++)
				{
					_particleSystems[i].Stop(); //by something is causing it to count as playing even though its not moving
				}
			}
		}

		void Start()
		{
			if (_objectToMove != null)
			{
				_zipline = GetComponent<IZiplineGetter>().GetZipline();

				GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
				{
					_ziplineController = gameState.ZiplineBehaviour.ZiplineController;
					_ziplineController.OnAtachedEvent += HandleZiplineAttachedEvent;
					_ziplineController.OnDetachedEvent += HandleZiplineDetachedEvent;
				});
			}
		}

		void OnDestroy()
		{
			if (_ziplineController != null)
			{
				_ziplineController.OnAtachedEvent -= HandleZiplineAttachedEvent;
				_ziplineController.OnDetachedEvent -= HandleZiplineDetachedEvent;
			}
		}

		void LateUpdate()
		{
			if (!_isOnZipline)
				return;

			if (_objectToMove == null)
				return;

			// _zipline is set whenever _objectToMove exists, and _isOnZipline can only be true
			// after the gameplay callback has set _ziplineController.
			_objectToMove.position = _zipline.GetPosition(_ziplineController.AvatarZiplineFraction);
			_objectToMove.rotation = Quaternion.LookRotation(_zipline.GetForward(_ziplineController.AvatarZiplineFraction), Vector3.up);
		}

		void HandleZiplineAttachedEvent(IZiplineController controller)
		{
			// Attaching to any zipline raises this event on the same controller, so only the
			// zipline from IZiplineGetter starts the effect.
			if (_ziplineController == controller && controller.Zipline == _zipline)
			{
				_isOnZipline = true;
				for (int i = 0; i < _particleSystems.Length; i++)
				{
					_particleSystems[i].Play();
				}
			}
		}

		void HandleZiplineDetachedEvent(IZiplineController controller)
		{
			// _isOnZipline filters out detaches from other ziplines, which would otherwise stop
			// these particles.
			if (_ziplineController == controller && _isOnZipline)
			{
				_isOnZipline = false;

				for (int i = 0; i < _particleSystems.Length; i++)
				{
					_particleSystems[i].Stop();
				}
			}
		}
	}
}
