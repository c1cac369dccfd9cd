/*
 * Holds the steam machine valve puzzle's inspector setup, which is the buttons, meters, target and
 * start values and the audio clips. GetPuzzle passes all of it into a new SteamMachinePuzzle.
 * startValue defaults to 25, which is also the value the meter draws level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class SteamMachinePuzzleBehaviour : ChangeCameraPuzzleBehaviour
	{
		[Header("Steam Machine Valve Puzzle Settings")]
		public List<SteamMachineBtList> Buttons;
		public SteamMachineMeter steamMachineMeter;
		public SteamMachinePuzzle steamMachinePuzzle;
		public Transform solutionMeter;
		public int startValue = 25;
		public int solution;

		[Header("Audio")]
		[SerializeField]
		AudioClip selectedButtonAudio;
		[SerializeField]
		AudioClip positiveButtonAudio;
		[SerializeField]
		AudioClip negativeButtonAudio;
		[SerializeField]
		AudioClip puzzleFailedAudio;
		[SerializeField]
		AudioClip puzzleCompletedAudio;
		[SerializeField]
		AudioSource audioSource;


		protected override IPuzzle GetPuzzle()
		{
			// The argument order matters: solution goes in the constructor's target slot before
			// startValue, so swapping the two would move the goal.
			return new SteamMachinePuzzle(
			    UniquePuzzleID,
			    Buttons,
			    steamMachineMeter,
			    solutionMeter,
			    solution,
			    startValue,
			    selectedButtonAudio,
			    positiveButtonAudio,
			    negativeButtonAudio,
			    puzzleFailedAudio,
			    puzzleCompletedAudio,
			    audioSource);
		}
	}
}
