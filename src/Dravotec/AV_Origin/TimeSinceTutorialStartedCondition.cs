using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which passes after some time passed since tutorial started. This is needed because in game
	/// runtime some conditions in game are evaluated before tutorial actually starts. (fixed update)
	/// </summary>
	public class TimeSinceTutorialStartedCondition : Condition
	{
		[SerializeField]
		private TutorialBehaviour tutorialBehaviour;
		private TutorialModel tutorial;
		
		private bool isTutorialStarted = false;
		
		[SerializeField]
		private float timer = 5f;
		private float timerRemaining;
		
		public TimeSinceTutorialStartedCondition ()
		{
		}

        /// <summary>
        /// A negative remaining time still passes, and it keeps decreasing after the threshold.
        /// Before the start event, Passes is false.
        /// </summary>
        public override bool Passes { get { return isTutorialStarted && timerRemaining <= 0; } }

		private void Awake()
		{
			// timer must be positive, so a started tutorial always waits at least one frame.
			if (timer <= 0f) {
				throw new ArgumentOutOfRangeException("timer");
			}
			
			if (tutorialBehaviour == null) {
				throw new NullReferenceException("tutorialBehaviour");
			}
		}
		
		private void Start()
		{
			// Subscribes in Start, after every Awake has run, so the tutorial model is created by
			// then.
			tutorial = tutorialBehaviour.Tutorial;
			tutorial.tutorialStartedEvent += Tutorial_tutorialStartedEvent;
		}

		private void OnDestroy()
		{
			if (tutorial != null) {
				tutorial.tutorialStartedEvent -= Tutorial_tutorialStartedEvent;
			}
		}

		private void Update()
		{
			if (isTutorialStarted) {
				timerRemaining -= Time.deltaTime;
			}
		}
		
		private void Tutorial_tutorialStartedEvent (object sender, EventArgs e)
		{
			// A repeated start event restarts the countdown from the full timer.
			timerRemaining = timer;
			isTutorialStarted = true;
		}
	}
}
