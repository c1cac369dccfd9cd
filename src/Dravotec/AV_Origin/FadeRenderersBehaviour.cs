/*
 * Hides or shows every renderer under this object, inactive ones included, based on a check made
 * each frame. It fades while a puzzle is active, while any visible condition fails, or while the
 * main camera is nearer the collider bounds than the fade distance. Renderers are toggled only
 * when that result changes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
	public class FadeRenderersBehaviour : MonoBehaviour
	{
		[SerializeField]
		private float _fadeDistanceFromCamera = 0.5f;
		[SerializeField]
		private bool _useSharedMaterials;
		[SerializeField]
		private Condition[] _visibleConditions;

		private Renderer[] _childRenderers;
		private List<Material> _materials = new List<Material>();

		private PuzzleSystem _puzzleSystem;
		private Collider _collider;

		private bool _isFaded;

		private Collider Collider
		{
			get { return _collider ?? (_collider = GetComponent<Collider>()); }
		}

		private bool PassesConditions
		{
			get
			{
				// An empty condition array passes.
				for (int i = 0; i < _visibleConditions.Length; i++)
				{
					if (!_visibleConditions[i].Passes)
					{
						return false;
					}
				}

				return true;
			}
		}
		public virtual bool ShouldFade
		{
			get
			{
				Camera camera = Camera.main;
				// Without a main camera nothing fades, even when a puzzle is active or a condition
				// fails.
				if (camera == null)
				{
					return false;
				}

				if (_puzzleSystem != null && _puzzleSystem.ActivePuzzle != null)
				{
					return true;
				}

				if (!PassesConditions)
				{
					return true;
				}
				
				Vector3 position = camera.transform.position;
				Vector3 closestPoint = Collider.ClosestPointOnBounds(position);

				// Comparing squared lengths avoids a square root; at distance 0.5 the limit is
				// 0.25, so a point 0.4 away (0.16) fades.
				return (closestPoint - position).sqrMagnitude < (_fadeDistanceFromCamera * _fadeDistanceFromCamera);
			}
		}

		// Use this for initialization
		protected virtual void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
			{
				_puzzleSystem = gameState.PuzzleSystem;
			});

			_childRenderers = GetComponentsInChildren<Renderer>(true);

			for (int i = 0; i < _childRenderers.Length; i++)
			{
				_materials.AddRange(_useSharedMaterials ? _childRenderers[i].sharedMaterials : _childRenderers[i].materials);

			}
		}

		// Update is called once per frame
		void Update()
		{
			bool shouldFade = ShouldFade;

			if (_isFaded != shouldFade)
			{
				for (int i = 0; i < _childRenderers.Length; i++)
				{
					_childRenderers[i].enabled = !shouldFade;
				}

				_isFaded = shouldFade;
			}
		}
	}
}
