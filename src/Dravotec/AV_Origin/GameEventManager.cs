/*
 * Attaches a handler with an empty body to the game state's done-loading event on Start and
 * detaches it in OnDestroy, so the event triggers nothing here.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class GameEventManager : MonoBehaviour
	{
		private GameBehaviour gameBehaviour;

		private void Start()
		{
			gameBehaviour = GameBehaviour.GetGameBehaviour();
			gameBehaviour.GameState.doneLoadingEvent += DoneLoadingEvent;
		}

		private void OnDestroy()
		{
			gameBehaviour.GameState.doneLoadingEvent -= DoneLoadingEvent;
		}

		private void DoneLoadingEvent(State sender)
		{

		}
	}
}
