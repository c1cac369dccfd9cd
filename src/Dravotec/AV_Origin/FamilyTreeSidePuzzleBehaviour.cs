/*
 * A scene component that builds a FamilyTreeSidePuzzle from its options. It turns the reported
 * activation into a correctness flag, renderer feedback and OnSelectedAnswerChangedEvent for the
 * group that watches it, and plays a sound whenever the highlight moves.
 */
using UnityEngine;
using System;

namespace Dravotec.AV_Origin
{
	public class FamilyTreeSidePuzzleBehaviour : ChangeCameraPuzzleBehaviour
	{
		public event ContextEventHandler<FamilyTreeSidePuzzleBehaviour> OnSelectedAnswerChangedEvent;

		public bool IsCorrect { get;private set; }

		[SerializeField] private FamilyTreeSidePuzzleOption[] _options;
		[SerializeField] private int _correctIndex;
		[SerializeField] private Renderer[] _renderers;
		[SerializeField] private Material _correctMat;
		/// <summary>
		/// The first renderer's original material, which goes back on every renderer that does not
		/// match the activated index.
		/// </summary>
		private Material _incorrectMat;

		[Header("Audio")]
		[SerializeField] private AudioClip selectOptionAudio;
		[SerializeField] private AudioSource audioSource;

		private FamilyTreeSidePuzzle _puzzle;

		protected override void Awake()
		{
			base.Awake();

			_incorrectMat = _renderers[0].material;
		}

		protected override IPuzzle GetPuzzle()
		{
			_puzzle = new FamilyTreeSidePuzzle(UniquePuzzleID, _options);
			_puzzle.OnSelectOption += HandleOnSelectOption;
			_puzzle.OnActivatedOptionEvent += HandleOnActivatedOptionEvent;
			return _puzzle;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (_puzzle != null)
			{
				_puzzle.OnSelectOption -= HandleOnSelectOption;
				_puzzle.OnActivatedOptionEvent -= HandleOnActivatedOptionEvent;
			}
		}

		private void PlayAudioClip(AudioClip clip)
		{
			if (audioSource != null && clip != null)
				audioSource.PlayOneShot(clip);
		}

		private void HandleOnActivatedOptionEvent(int option)
		{
			// Renderers are indexed like the options: the one at the activated index gets
			// _correctMat whether or not the answer is right, and only IsCorrect records the
			// result.
			IsCorrect = _correctIndex == option;
			for (int i = 0; i < _renderers.Length; i++)
			{
				_renderers[i].material = option == i ? _correctMat : _incorrectMat;
			}

            EventHelper.RaiseEvent(this, OnSelectedAnswerChangedEvent);
        }

		private void HandleOnSelectOption(object sender, EventArgs e)
		{
			PlayAudioClip(selectOptionAudio);
		}
	}
}
