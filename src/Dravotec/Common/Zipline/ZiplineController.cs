/*
 * Moves an avatar along a zipline measured as a fraction from 0 to 1, one step per OnUpdate while
 * attached. Attach places the avatar at a start fraction with zero velocity. OnUpdate builds
 * velocity from the avatar's acceleration times the line's speed at the current fraction, then
 * sets position and yaw. Detach releases the line, and each of these changes raises its event.
 */
using System;
using UnityEngine;

namespace Dravotec.Common.Zipline
{
	public class ZiplineController : IZiplineController
	{
		public event ContextEventHandler<IZiplineController> OnAtachingEvent;
		public event ContextEventHandler<IZiplineController> OnAtachedEvent;
		public event ContextEventHandler<IZiplineController> OnDetachedEvent;

		private readonly IZiplineAvatar _avatar;
		private bool _isOnZipline;
		private IZipline _zipline;
		private float _currentZiplineFraction;

		private readonly bool _autoDetachAtStart;
		private readonly bool _autoDetachAtEnd;

		public ZiplineController(IZiplineAvatar avatar, bool autoDetachAtStart = false, bool autoDetachAtEnd = true)
		{
			if(avatar == null)
				throw new ArgumentNullException("avatar");

			_avatar = avatar;
			_autoDetachAtStart = autoDetachAtStart;
			_autoDetachAtEnd = autoDetachAtEnd;

			MaxVelocity = float.MaxValue;
		}

		public bool IsOnZipline { get { return _isOnZipline; } }

		public IZipline Zipline { get { return _zipline; } }

		public float AvatarZiplineFraction { get { return _currentZiplineFraction; } }

		public IZiplineAvatar Avatar { get { return _avatar; } }

		public float MaxVelocity { get; set; }

		private float DeltaTime { get { return Time.deltaTime; } }

		public void OnUpdate()
		{
			// A zero deltaTime, as while paused, returns early, because the velocity written back
			// below divides by DeltaTime.
			if(Time.deltaTime == 0){
				return;
			}

			if(IsOnZipline)
			{
				var avatarAcceleration      = _avatar.Acceleration * _zipline.GetSpeed( _currentZiplineFraction );
				var currentAcceleration 	= avatarAcceleration;

				var newVelocity				= _avatar.Velocity + ( currentAcceleration * Time.deltaTime );
				newVelocity					= Mathf.Min(newVelocity, MaxVelocity);
				// Distance this frame averages OldVelocity and the new velocity: with OldVelocity
				// 0, new velocity 1 and deltaTime 0.5 it is 0.25, which moves the fraction 0.025
				// on a line of length 10 and stores velocity 0.5.
				var velocity 				= ( _avatar.OldVelocity + newVelocity ) * DeltaTime / 2;

				// A negative distance detaches instead of sliding back, so OnUpdate never lowers
				// the fraction.
				if(velocity < 0)
				{
					Detach();
					return;
				}

				var delta					= ( velocity / _zipline.ZiplineLenght );

				var newFraction				= _currentZiplineFraction + delta;

				if(newFraction > 1)
					newFraction = 1;

				_currentZiplineFraction 	= newFraction;

				var forward 				= _zipline.GetForward( newFraction );
				// Zeroing y keeps the avatar upright, turning it only around the vertical axis.
				forward.y 					= 0;
				_avatar.Rotation  			= Quaternion.LookRotation( forward, Vector3.up );

				var position 				= _zipline.GetPosition( newFraction );
				_avatar.Position			= position;
				_avatar.Velocity 			= velocity / DeltaTime;

				if(_autoDetachAtStart && newFraction <= 0)
					Detach();

				if(_autoDetachAtEnd && newFraction >= 1)
					Detach();
			}
		}

		public void Attach(IZipline zipline, float t)
		{
			if(IsOnZipline)
				throw new InvalidOperationException("Unable to attach to zipline when IsOnZipline is true.");

			if(zipline == null)
				throw new ArgumentNullException("zipline");

			// Attaching fires before any state changes, so its handlers still see IsOnZipline
			// false.
			EventHelper.RaiseEvent(this, OnAtachingEvent);

			_isOnZipline       		= true;
			_zipline           		= zipline;
			_avatar.SetStartVelocity(0);
			_currentZiplineFraction 		= t;
			_avatar.Position 		= _zipline.GetPosition( t );

			EventHelper.RaiseEvent(this, OnAtachedEvent);
		}

		public void Detach()
		{
			if(!IsOnZipline)
				throw new InvalidOperationException("Unable to detach to zipline when IsOnZipline is false.");

			_isOnZipline       		= false;
			_zipline           		= null;

			EventHelper.RaiseEvent(this, OnDetachedEvent);
		}
	}
}
