/*
 * When gameplay starts, this looks up each named child through the child finder. It wraps their
 * transforms in a stealth actor, with the points in the same order as the names, and registers the
 * actor with the stealth system. Destroying the component unregisters it.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class StealthActorBehaviour : MonoBehaviour
	{
		[SerializeField]
		private ChildObjectFinderBehaviour _childFinder;

		[SerializeField]
		private string[] _detectionTransformNames;

		private StealthSystem _stealthSystem;

		/// <summary>
		/// Null until gameplay has started.
		/// </summary>
		public IStealthActor StealthActor { get; private set; }

		private void Awake()
		{
			
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
			{
				_stealthSystem = gameState.StealthSystem;

				var detectionTransforms = new Transform[_detectionTransformNames.Length];
				for (int i = 0; i < detectionTransforms.Length; i++)
				{
					detectionTransforms[i] = _childFinder.GetObject(_detectionTransformNames[i]).transform;
				}

				StealthActor = new StealthActor(detectionTransforms);
				_stealthSystem.AddActor(StealthActor);
			});
		}

		private void OnDestroy()
		{
			if (_stealthSystem != null)
			{
				_stealthSystem.RemoveActor(StealthActor);
			}
		}
	}
}
