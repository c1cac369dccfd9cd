/*
 * Scene component that hands the bells, ring order and audio assigned in the inspector to a new
 * ChurchBellPuzzle; a null bells or order array makes that constructor throw.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class ChurchBellPuzzleBehaviour : ChangeCameraPuzzleBehaviour
	{
		[SerializeField]
		private ChurchBellBehaviour[] _bells;

		[SerializeField]
		private int[] _correctOrder;

		[SerializeField]
		[Header("Audio")]


		private AudioClip selectBellAudio;
		[SerializeField]
		private AudioClip puzzleCompletedAudio;
		[SerializeField]
		private AudioSource audioSource;

		protected override IPuzzle GetPuzzle()
		{
			return new ChurchBellPuzzle(UniquePuzzleID, _bells, _correctOrder, selectBellAudio, puzzleCompletedAudio, audioSource);
		}

	}
}
