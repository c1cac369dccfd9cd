/*
 * Listens for answers on a group of side puzzles, plays a right or wrong sound for each new
 * answer, and runs the completion commands once every listed puzzle reports correct.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class FamilyTreeSideBehaviour : MonoBehaviour
	{
		[SerializeField] private FamilyTreeSidePuzzleBehaviour[] _puzzles;

		[SerializeField] private CommandBehaviour[] _allPuzzlesCompletedCommands;

		[Header("Audio")]
		[SerializeField] private AudioClip correctOptionAudio;
		[SerializeField] private AudioClip wrongOptionAudio;
		[SerializeField] private AudioSource audioSource;

		private void Start()
		{
			for (int i = 0; i < _puzzles.Length; i++)
			{
				if (_puzzles[i] != null)
					_puzzles[i].OnSelectedAnswerChangedEvent += HandlePuzzleAnswerChangedEvent;
			}
		}


		private void OnDestroy()
		{
			for (int i = 0; i < _puzzles.Length; i++)
			{
				if (_puzzles[i] != null)
					_puzzles[i].OnSelectedAnswerChangedEvent -= HandlePuzzleAnswerChangedEvent;
			}
		}

		private void PlayAudioClip(AudioClip clip)
		{
			if (audioSource != null && clip != null)
				audioSource.PlayOneShot(clip);
		}

		private void HandlePuzzleAnswerChangedEvent(FamilyTreeSidePuzzleBehaviour puzzle)
		{
			// The sound reflects the puzzle that just changed, before the whole group is checked.
			if(puzzle.IsCorrect)
				PlayAudioClip(correctOptionAudio);
			else
				PlayAudioClip(wrongOptionAudio);

			// Null entries are skipped, and any other puzzle that is still wrong ends the check;
			// each answer change that leaves all of them correct runs the commands again.
			for (int i = 0; i < _puzzles.Length; i++)
			{
				if (_puzzles[i] != null && !_puzzles[i].IsCorrect)
					return;
			}

			for (int i = 0; i < _allPuzzlesCompletedCommands.Length; i++)
			{
				_allPuzzlesCompletedCommands[i].Execute();
			}
		}
	}
}
