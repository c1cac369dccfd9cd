using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class TimedTriggerBehaviour : MonoBehaviour, ITrigger
	{
		[SerializeField]
		private List<Condition>	_conditions;													//conditions required for the trigger to trigger

		[SerializeField]
		private float				_minTime = 30f;													//min trigger time
		[SerializeField]
		private float				_maxTime = 60f;													//max trigger time

		private float				_timeLeft;														//time left


		#region ITrigger Members

		public event EventHandler<EventArgs>	OnTriggerEnterEvent;
		public event EventHandler<EventArgs>	OnTriggerExitEvent;

		#endregion
		#region Monobehaviour
		/// <summary>
		/// Setup the necessary components here.
		/// </summary>
		private void Awake()
		{
			//set the time left
			_timeLeft = UnityEngine.Random.Range (_minTime, _maxTime);
		}

		/// <summary>
		/// Time counts down only while every condition passes; while a condition fails the timer
		/// pauses rather than resets.
		/// </summary>
		private void Update()
		{
			//if the condition are met.
			if (ConditionsMet ())
			{
				//decrement the time left by the delta time
				_timeLeft -= Time.deltaTime;

				// The countdown can overshoot below zero within a frame. The excess is dropped
				// when a new random delay between 30 and 60 seconds (the defaults) is drawn.
				if (_timeLeft <= 0f)
				{
					// Enter and exit are raised together so listeners see a complete pulse each
					// time the timer expires.
					EventHelper.RaiseEvent(this, OnTriggerEnterEvent, EventArgs.Empty);
					EventHelper.RaiseEvent(this, OnTriggerExitEvent, EventArgs.Empty);

					//set the new trigger time
					_timeLeft = UnityEngine.Random.Range (_minTime, _maxTime);
				}
			}
		}

		#endregion
		#region Public/Private

		/// <summary>
		/// Return if all the conditions have passed.
		/// </summary>
		private bool ConditionsMet()
		{
			//for all conditions in the list
			for (int i = 0; i < _conditions.Count; i++) 
			{
				//if any condition has failed
				if (_conditions [i].Passes == false)
					//return false
					return false;
			} 

			//otherwise everything passes so return true.
			return true;
		}
		#endregion
	}
}
