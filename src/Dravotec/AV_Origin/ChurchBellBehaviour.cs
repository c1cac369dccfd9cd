/*
 * One bell of the church bell puzzle. It swaps to a highlight material while selected. When
 * activated, it plays its sound, pushes its rigidbody with a force in its local space, and then
 * refuses another ring for one second.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class ChurchBellBehaviour : MonoBehaviour
	{
		private const float _timeToNextRing = 1f;

		//Receiving highlight
		[SerializeField]
		[Header("Selection")]
		private Renderer _bellRenderer;
		[SerializeField]
		private Material _selectedMaterial;

		[SerializeField]
		[Header("Audio")]
		private AudioSource _bellAudio;

		[SerializeField]
		[Header("Physics")]
		private Rigidbody _rigidBody;
		[SerializeField]
		private Vector3 _force;


		private Material _defaultMaterial;
		private float _lastBellActivateTime;

	
		public bool CanBeActivated
		{
			get
			{
				// The last ring time starts at zero, so no bell can ring during the first second
				// after the level loads.
				return _lastBellActivateTime + _timeToNextRing < Time.timeSinceLevelLoad;
			}
		}

	
		private void Awake()
		{
			_defaultMaterial = _bellRenderer.material;
		}

		public void SetSelected(bool selected)
		{
			_bellRenderer.material = selected ? _selectedMaterial : _defaultMaterial;
		}

		public void Activate()
		{
			_bellAudio.Play();
			_rigidBody.AddRelativeForce(_force);
			_lastBellActivateTime = Time.timeSinceLevelLoad;
		}
	}
}
