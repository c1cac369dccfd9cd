/*
 * Moves an equippable root between an equipped and a stored parent by running one of two blend
 * commands built once in the constructor. IsEquipped flips as soon as Equip or Store is called,
 * while IsTransitioningEquipped stays true until the running command raises doneEvent. OnUpdate
 * must be called each frame to advance the blend. TransformOffsetContainer supplies each target
 * parent with its position and rotation offsets.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class ParentEquippable : IEquippable
	{
		bool _isEquipped = false;

		TransformOffsetContainer _equippedPosition = null;
		TransformOffsetContainer _storedPosition = null;

		BlendToNewParentCommand _equipBlendCommand;
		BlendToNewParentCommand _storeBlendCommand;
		BlendToNewParentCommand _currentBlendCommand;

		float _blendTime;

		public ParentEquippable(Transform equippableRootTransform, TransformOffsetContainer equippedPosition, TransformOffsetContainer storedPosition, float blendTime)
		{
			_equippedPosition = equippedPosition;
			_storedPosition = storedPosition;
			_blendTime = blendTime;

			// Target parents are read here, so any lookup by name happens once per container, at
			// construction.
			_equipBlendCommand = new BlendToNewParentCommand(equippableRootTransform, _equippedPosition.Transform, _equippedPosition.Position, _equippedPosition.Rotation, blendTime);
			_storeBlendCommand = new BlendToNewParentCommand(equippableRootTransform, _storedPosition.Transform, _storedPosition.Position, _storedPosition.Rotation, blendTime);
		}

		public bool IsEquipped
		{
			get { return _isEquipped; }
		}

		public bool IsTransitioningEquipped
		{
			get { return _currentBlendCommand != null; }
		}
		
		public void Equip()
		{
			Equip(_blendTime);
		}

		public void EquipInstant()
		{
			Equip(0f);
		}

		public void Equip(float blendTime)
		{
			ExecuteBlendCommand(_equipBlendCommand, blendTime);
			_isEquipped = true;
		}

		public void Store()
		{
			Store(_blendTime);
		}

		public void StoreInstant()
		{
			Store(0f);
		}

		void Store(float blendTime)
		{
			ExecuteBlendCommand(_storeBlendCommand, blendTime);
			_isEquipped = false;
		}

		public void OnUpdate()
		{
			if (_currentBlendCommand != null)
			{
				_currentBlendCommand.Update();
			}
		}

		void ExecuteBlendCommand(BlendToNewParentCommand blendCommand, float blendTime)
		{
			_currentBlendCommand = blendCommand;
			// The commands are reused, so the blend time is set again on every run.
			_currentBlendCommand.TotalBlendTime = blendTime;
			// Subscribing before Execute means a command that finishes inside Execute still clears
			// the current one.
			_currentBlendCommand.doneEvent += HandleBlendCommandDoneEvent;
			_currentBlendCommand.Execute();
		}

		void HandleBlendCommandDoneEvent(ILatentCommand command)
		{
			command.doneEvent -= HandleBlendCommandDoneEvent;
			
			// If Store starts while the equip blend is running, the equip command's done event
			// must not clear the store command; this check prevents that.
			if (_currentBlendCommand == command)
			{
				_currentBlendCommand = null;
			}
		}
	}

	[System.Serializable]
	public class TransformOffsetContainer
	{
		[SerializeField]
		Transform _transform = null;

		[SerializeField]
		ChildObjectFinderBehaviour _childObjectFinder = null;
		[SerializeField]
		string _objectName = null;

		[SerializeField]
		Vector3 _position = Vector3.zero;
		[SerializeField]
		Vector3 _rotation = Vector3.zero;

		Quaternion _quaternionRotation;
		bool _hasRotation = false;

		public Transform Transform
		{
			get { return _transform == null ? _childObjectFinder.GetObject(_objectName).transform : _transform; }
		}

		public Vector3 Position
		{
			get { return _position; }
		}

		public Quaternion Rotation
		{
			get 
			{
				// The Euler angles are converted once and cached, so later changes to the
				// serialized rotation are not picked up.
				if (!_hasRotation)
				{
					_quaternionRotation = Quaternion.Euler(_rotation);
					_hasRotation = true;
				}

				return _quaternionRotation;
			}
		}
	}
}
