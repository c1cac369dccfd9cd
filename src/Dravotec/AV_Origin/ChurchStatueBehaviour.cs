/*
 * Turns a statue by a fixed step each time it is activated, blending over two seconds with
 * smoothing; activations during a turn are ignored.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class ChurchStatueBehaviour : MonoBehaviour
	{
		private const float _blendTime = 2.0f;

		[SerializeField]
		private GameObject _statueRoot;

		[SerializeField]
		private Vector3 _rotationPerStep = new Vector3(0, 90, 0);

		private Quaternion _rotationPerStepQuaternion;

		private Transform _statueTransform;

		private Quaternion _fromRotation;
		private Quaternion _toRotation;

		/// <summary>
		/// Starts far above 1, so the statue is not blending before the first activation.
		/// </summary>
		private float _progress = float.MaxValue;

		public bool IsBlending
		{
			get
			{
				return _progress < 1;
			}
		}

		private void Awake()
		{
			this._statueTransform = _statueRoot.transform;
			this._rotationPerStepQuaternion = Quaternion.Euler(_rotationPerStep);
		}

		private void Update()
		{
			if (IsBlending)
			{
				this._progress += Time.deltaTime / _blendTime;
				this._statueTransform.localRotation = Quaternion.Slerp(_fromRotation, _toRotation, SmoothInterpolate.interpolate(this._progress));
			}
		}

		public void Activate()
		{
			if (!IsBlending)
			{
				this._fromRotation = this._statueTransform.localRotation;
				// The step is applied after the current rotation, in the statue's local axes; with
				// the default 90 degrees around Y, four activations make a full turn.
				this._toRotation = this._fromRotation * _rotationPerStepQuaternion;
				this._progress = 0f;
			}
		}

	}
}
