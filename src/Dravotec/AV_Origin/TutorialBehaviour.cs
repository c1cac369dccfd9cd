using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class TutorialBehaviour : MonoBehaviour
	{
	    [SerializeField]
		private string							_tutorialID = null;						//the tutorials id, must match an id from the localization file
	    [SerializeField]
		private TutorialSpriteStringContainer[]	_tutorialMessages = null;				//the tutorials messages, visually handled by the specific tutorial view
	    [SerializeField]
		private List<Condition>					_tutorialStartConditions = null;		//tutorial start conditions they must all resolve to true to start the tutorial
	    [SerializeField]
		private Condition						_tutorialCompleteCondition = null;		//tutorial complete condition
        [Header("Optional")]
	    [SerializeField]
		private string							_descriptionLocalizationKey = null;		//localized description for the tutorial
	    [SerializeField]
		private Sprite							_sprite = null;							//tutorial image
        [SerializeField]
		private CommandBehaviour[]				_tutorialCompletedCommands = null; //starts commands upon tutorial complete

		private	TutorialModel					_tutorial;								//tutorial instance
		private TutorialSystem					_tutorialSystem;						//tutorial system instance

		public TutorialModel Tutorial { get { return _tutorial; } }

		#region Monobehaviour functions

		private void Awake()
		{
			// The title key is always _tutorialID in the "tutorials" table. A description is built
			// only when a key is given, and its presence decides the pause or realtime view.
			IString localizedTitle = new LocalizedString(_tutorialID, "tutorials");
			IString localizedDescription = null;

			if (!string.IsNullOrEmpty(_descriptionLocalizationKey))
			{
				localizedDescription = new LocalizedString(_descriptionLocalizationKey, "tutorials");
			}

			_tutorial = new TutorialModel(_tutorialID, //tutorial ID
			                              localizedTitle, //tutorial title
			                              _tutorialMessages, //tutorial messages
			                              _tutorialCompleteCondition, //tutorial complete condition
			                              _tutorialStartConditions.ConvertAll<ICondition>(delegate(Condition condition){return condition;}), //tutorial start conditions
			                              localizedDescription, //tutorial description
			                              _sprite); //tutorial image

			// Stopping and completing both run the completion commands, so discarding a tutorial
			// counts as finishing it.
			_tutorial.tutorialStoppedEvent += HandleTutorialCompletedEvent;
			_tutorial.tutorialCompletedEvent += HandleTutorialCompletedEvent;
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState) 
			{
				_tutorialSystem = gameState.TutorialController.TutorialSystem;

				// Registered at the tutorials priority with no effects, so conditions are in place
				// before the tutorial system checks them.
				_tutorialSystem.AddTutorial(_tutorial, new List<ITutorialEffect>());
			}, GameStartPriorities.tutorialsPriority);
		}

		private void OnDestroy()
		{
			_tutorial.tutorialStoppedEvent -= HandleTutorialCompletedEvent;
			_tutorial.tutorialCompletedEvent -= HandleTutorialCompletedEvent;
		}
		#endregion

		#region Handlers
		/// <summary>
		/// Handles the tutorial completed event.
		/// </summary>
		private void HandleTutorialCompletedEvent(object sender, EventArgs e)
		{
			//For each command in the tutorial completed commands, call execute
			for (int command = 0; command < _tutorialCompletedCommands.Length; command++)
			{
				_tutorialCompletedCommands[command].Execute();
			}
		}
		#endregion
	}
}
