using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class ThroneRoomOilIgnitePillarBehaviour : MonoBehaviour
	{
		[SerializeField]
		private TransformBlender _lightCageTransformBlender;
		[SerializeField]
		private IgnitableBehaviour _ignitable;
		[SerializeField]
		private Animator _leverAnimator;

		private bool _isCageDown;

		void Awake ()
		{
		}

		public event ContextEventHandler<ThroneRoomOilIgnitePillarBehaviour> OnIgniteStateChangedEvent;

		public bool IsDown
		{
			get
			{
				return _isCageDown;
			}
		}

		public bool IsIgnited
		{
			get
			{
				return _ignitable.IsIgnited;
			}
		}

		// Use this for initialization
		void Start ()
		{
			_ignitable.OnIgniteStateChangedEvent += HandleIgniteStateChangedEvent;
		}
		void OnDestroy ()
		{
			_ignitable.OnIgniteStateChangedEvent -= HandleIgniteStateChangedEvent;
		}

		/// <summary>
		/// Raising the cage puts the flame out and resets the lever; lowering it lights an unlit
		/// pillar, and over a lit one raises the change event itself.
		/// </summary>
		public void SetCageDown (bool down)
		{
			_isCageDown = down;

			// The blender moves toward 1 for down and 0 for up.
			_lightCageTransformBlender.Target = down ? 1 : 0;
			_lightCageTransformBlender.SpeedMultiplier = 1.0f;

			if (!down)
			{
				_ignitable.TurnOff ();
				_leverAnimator.CrossFade ("Base Layer.None", 0.5f);
			}
            else if (!_ignitable.IsIgnited)
            {
                _ignitable.Ignite();
            }
            else
            {
                EventHelper.RaiseEvent (this, OnIgniteStateChangedEvent);
            }
		}

		/// <summary>
		/// Passes the flame change on, with this pillar as context.
		/// </summary>
		private void HandleIgniteStateChangedEvent (IIgnitable ignitable)
		{
			EventHelper.RaiseEvent (this, OnIgniteStateChangedEvent);
		}
	}
}
