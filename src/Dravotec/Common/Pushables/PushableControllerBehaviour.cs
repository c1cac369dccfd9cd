/*
 * Component that creates a PushableController on first access, using fixed input axis names and
 * the serialized transform, and updates it every frame.
 */
using UnityEngine;
namespace Dravotec.Common.Pushables
{
	public class PushableControllerBehaviour : MonoBehaviour
	{
		private const string _pushableSideways = "PushableX";
		private const string _pushableForward = "PushableZ";
		private const string _pushableDismount = "PushableDismount";

		[Header("Components")]
		[SerializeField] private Transform _relativeInputTransform;

		private IPushableController _pushableController;
		public IPushableController PushableController
		{
			get
			{
				// Created lazily, so other code can use it before this component's first Update.
				// The transform field is read only at that moment.
				if (_pushableController == null)
				{
					_pushableController = new PushableController(
						_pushableSideways,
						_pushableForward,
						_pushableDismount,
						_relativeInputTransform);
				}
				return _pushableController;
			}
		}

		protected virtual void Update()
		{
			PushableController.OnUpdate();
		}
	}
}
