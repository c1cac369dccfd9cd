/*
 * Wraps another IEquippable so that its Equip or Store waits on an Animator state. Equip and Store
 * record the wanted state and play the matching state on one layer. OnUpdate later forwards the
 * call to the wrapped equippable once that state is no longer current or has passed a set fraction
 * of its clip. OnUpdate must run every frame, because it also advances the wrapped equippable and
 * blends the layer weight. The instant variants skip the animation and act on the wrapped
 * equippable at once.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class AnimatorDelayedEquippable : IEquippable
	{
		bool _shouldBeEquipped;
		Animator _animator;
		IEquippable _delayedEquippable;

		int _animatorLayerID;
		bool _playAnimation;
		int _equipStateNameHash;
		int _storeStateNameHash;
		float _equipAnimationFraction;
		float _storeAnimationFraction;

		bool _blendLayerWeight;
		float _layerBlendDuration;

		bool _hasUpdatedAfterPlay;

		public AnimatorDelayedEquippable(Animator animator, IEquippable delayedEquippable, int animatorLayerID, string equipStateName, string storeStateName, bool playAnimation, float equipAnimationFraction, float storeAnimationFraction, bool blendLayerWeight = true, float layerBlendDuration = 0.2f, bool playAnimations = true)
		{
			_delayedEquippable = delayedEquippable;

			_animator = animator;
			_animatorLayerID = animatorLayerID;
			_playAnimation = playAnimation;
			_equipStateNameHash = Animator.StringToHash(equipStateName);
			_storeStateNameHash = Animator.StringToHash(storeStateName);
			_equipAnimationFraction = equipAnimationFraction;
			_storeAnimationFraction = storeAnimationFraction;
			_blendLayerWeight = blendLayerWeight;
			_layerBlendDuration = layerBlendDuration;
		}

		public bool IsEquipped
		{
			get { return _delayedEquippable.IsEquipped; }
		}

		public bool IsTransitioningEquipped
		{
			// True while the wrapped equippable is blending, or while the wanted state still
			// differs from its actual state.
			get { return _delayedEquippable.IsTransitioningEquipped || _shouldBeEquipped != IsEquipped; }
		}

		public void Equip()
		{
			_shouldBeEquipped = true;

			if (_playAnimation)
			{
				_animator.Play(_equipStateNameHash, _animatorLayerID);
			}

			// Makes the next OnUpdate return before it checks the animator state.
			_hasUpdatedAfterPlay = false;
		}

		public void EquipInstant()
		{
			_delayedEquippable.EquipInstant();
			_shouldBeEquipped = true;
		}

		public void Store()
		{
			_shouldBeEquipped = false;

			if (_playAnimation)
			{
				_animator.Play(_storeStateNameHash, _animatorLayerID);
			}

			_hasUpdatedAfterPlay = false;
		}

		public void StoreInstant()
		{
			_delayedEquippable.StoreInstant();
			_shouldBeEquipped = false;
		}

		public void OnUpdate()
		{
			if (_delayedEquippable != null)
			{
				_delayedEquippable.OnUpdate();
            }

			if (_blendLayerWeight)
			{
				// The weight moves towards 1 while equipped or wanted, and towards 0 otherwise;
				// for example, weight 0.5 with deltaTime 0.02 and duration 0.2 gives 0.6.
				float weightToApply = Mathf.Clamp01(_animator.GetLayerWeight(_animatorLayerID) + (_shouldBeEquipped || IsEquipped ? 1 : -1) * Time.deltaTime / _layerBlendDuration);
				_animator.SetLayerWeight(_animatorLayerID, weightToApply);
			}

			// Needed for when the animator isn't playing while this equippable has Update called (e.g. when
			// the game is paused)
			if (!_hasUpdatedAfterPlay)
			{
				_hasUpdatedAfterPlay = true;
				return;
			}

			if (_shouldBeEquipped != IsEquipped && !_delayedEquippable.IsTransitioningEquipped)
			{
				int expectedStateNameHash = _shouldBeEquipped ? _equipStateNameHash : _storeStateNameHash;
				float animationFraction = _shouldBeEquipped ? _equipAnimationFraction : _storeAnimationFraction;
				var animationStateInfo = _animator.GetCurrentAnimatorStateInfo(_animatorLayerID);
				// normalizedTime % 1 keeps the fraction of the current loop; with a fraction of
				// 0.4, a time of 1.45 gives 0.45 and fires the call.
				if (animationStateInfo.fullPathHash != expectedStateNameHash || animationStateInfo.normalizedTime % 1f > animationFraction)
				{
					if (_shouldBeEquipped)
					{
						_delayedEquippable.Equip();
					}
					else
					{
						_delayedEquippable.Store();
					}
				}
			}
		}
	}
}
