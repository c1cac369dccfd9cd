using UnityEngine;

namespace Dravotec.AV_Origin {
	/// <summary>
	/// Controls the logic of the PaintingPuzzle
	/// </summary>
	public class PaintingPuzzle : Puzzle {

		/// <summary>
		/// Time in seconds to finish the countdown after completing the puzzle.
		/// </summary>
		public const float FINALIZE_COUNTDOWN_DURATION = 3.0f;

		/// <summary>
		/// Raised after a new puzzle has been generated.
		/// </summary>
		public event System.EventHandler<System.EventArgs> OnPuzzleShuffled;

		/// <summary>
		/// Raised when paintings are swapped.
		/// </summary>
		public event System.EventHandler<System.EventArgs> OnPaintingsSwapped;

		/// <summary>
		/// Raised when the selected socket is changed.
		/// </summary>
		public event System.EventHandler<System.EventArgs> OnSelectedSocketChanged;

		/// <summary>
		/// Raised when a painting has been selected.
		/// </summary>
		public event System.EventHandler<System.EventArgs> OnSelectedPaintingChanged;

		/// <summary>
		/// Raised when the finalize countdown has started.
		/// </summary>
		public event System.EventHandler<System.EventArgs> OnFinalizeCountdownStarted;

		/// <summary>
		/// Current socket index.
		/// </summary>
		public int CurrentSelectedSocket { get; private set; }

		/// <summary>
		/// Current selected painting to move. -1 if no painting is selected.
		/// </summary>
		public int CurrentSelectedPainting { get; private set; }

		/// <summary>
		/// Order of the paintings in the puzzle.
		/// </summary>
		public int[] OrderedPaintings { get; private set; }

		/// <summary>
		/// True if a painting is currently selected.
		/// </summary>
		public bool HasSelectedPainting {
			get {
				// -1 is the only value meaning no selection.
				return CurrentSelectedPainting != -1;
			}
		}

		/// <summary>
		/// The time remaining in the finalize countdown.
		/// </summary>
		public float FinalizeCountdownLeft { get; private set; }

		private readonly int numItems;

		public PaintingPuzzle (string puzzleID, int numItems) : base(puzzleID) {
			// Zero is accepted and then gives the clamp in SelectSocket an upper bound of -1.
			if (numItems < 0) {
				throw new System.ArgumentOutOfRangeException("numItems");
			}

			this.numItems = numItems;

			// Sets a fixed layout, not a random one, and raises OnPuzzleShuffled before any view
			// has subscribed.
			ShufflePuzzle();
		}

		public override void EnterPuzzle () {
			base.EnterPuzzle();

			// Selecting socket 0 before deselecting means no swap can occur even if a selection
			// remained.
			SelectSocket(0);
			DeselectPainting();
		}

		public override void ExitPuzzle () {
			// Allow the final seconds of the countdown to finish even when exiting the puzzle.
			if (FinalizeCountdownLeft <= 0.0f) {
				// Exit is skipped while the countdown runs, so the puzzle stays entered until it
				// completes.
				base.ExitPuzzle();
			}
		}

		public override void OnUpdate () {
			base.OnUpdate();

			// Update the (timed) finalize countdown.
			if (FinalizeCountdownLeft > 0.0f) {
				// No input is read during the countdown, so the solved order cannot be disturbed.
				FinalizeCountdownLeft -= Time.deltaTime;

				// Once the countdown is finished, set the puzzle to completed.
				if (FinalizeCountdownLeft <= 0.0f) {
					// Called on the first frame the countdown reaches zero or below; the branch is
					// not entered again.
					SetCompleted();
				}
			}
			else {
				// Normal puzzle handling while the countdown is inactive.

				// Handle player input for selecting/stepping around the selected socket and painting.
				if (PuzzleInput.IsLimitedPuzzleInteract()) {
					if (HasSelectedPainting) {
						DeselectPainting();
					}
					else {
						// In this puzzle, the painting ID is equal to the socket ID, so we can safely select the painting in the socket.
						SelectPainting(OrderedPaintings[CurrentSelectedSocket]);
					}
				}

				// Check for left input.
				if (PuzzleInput.IsLimitedPuzzleLeft()) {
					// Checked only after a move, so a correct order reached any other way starts
					// no countdown.
					SelectSocket(CurrentSelectedSocket - 1);

					// Check if the puzzle is valid.
					if (IsConfigurationValid(OrderedPaintings)) {
						StartFinalizeCountdown();
					}
				}

				// Check for right input.
				if (PuzzleInput.IsLimitedPuzzleRight()) {
					SelectSocket(CurrentSelectedSocket + 1);

					// Check if the puzzle is valid.
					if (IsConfigurationValid(OrderedPaintings)) {
						StartFinalizeCountdown();
					}
				}
			}
		}

		#region Private methods

		private void StartFinalizeCountdown () {
			FinalizeCountdownLeft = FINALIZE_COUNTDOWN_DURATION;
			EventHelper.RaiseEvent(this, OnFinalizeCountdownStarted);
		}

		private void SelectPainting (int paintingID) {
			CurrentSelectedPainting = paintingID;
			EventHelper.RaiseEvent(this, OnSelectedPaintingChanged);
		}

		private void DeselectPainting () {
			CurrentSelectedPainting = -1;
			EventHelper.RaiseEvent(this, OnSelectedPaintingChanged);
		}

		private void SelectSocket (int socketID) {
			// Clamped to the ends: moving left at socket 0 stays at 0 and swaps nothing.
			int selectedSocket = Mathf.Clamp(socketID, 0, numItems - 1);

			// If the player is selecting a new socket, while moving a painting with it, swap the paintings around the sockets
			if (HasSelectedPainting && selectedSocket != CurrentSelectedSocket) {
				// The swap uses the old socket, so it must run before CurrentSelectedSocket is
				// updated.
				SwapPaintingsInSockets(CurrentSelectedSocket, selectedSocket);
			}

			CurrentSelectedSocket = selectedSocket;

			// Notify the view that a new socket is selected.
			EventHelper.RaiseEvent(this, OnSelectedSocketChanged);
		}

		private void SwapPaintingsInSockets (int socket1, int socket2) {
			// Find the painting array indexes for the information on the sockets.
			int socket1PainitngIndex = GetPaintingInSocket(socket1);
			int socket2PainitngIndex = GetPaintingInSocket(socket2);

			// Set the new painting sockets.
			OrderedPaintings[socket1PainitngIndex] = socket2;
			OrderedPaintings[socket2PainitngIndex] = socket1;

			// Notify the view that the paintings swapped.
			EventHelper.RaiseEvent(this, OnPaintingsSwapped);
		}

		private void ShufflePuzzle () {
			// Order by painting: painting 0 in socket 2, painting 1 in socket 4, and so on; it
			// assumes five paintings.
			OrderedPaintings =  new int[] { 2, 4, 0, 3, 1 }; EventHelper.RaiseEvent(this, OnPuzzleShuffled);
		}

		/// <summary>
		/// Checks whether or not a painting ordering is valid.
		/// </summary>
		/// <param name="configuration">Array of painting indexes.</param>
		/// <returns>True if the configuration is valid for this puzzle.</returns>
		private bool IsConfigurationValid (int[] configuration) {
			// Valid only when entry i equals i, that is, every painting sits in the socket of its
			// own index.
			int nextExpectedIndex = -1;

			for (int i = 0; i < configuration.Length; i++) {
				if (configuration[i] != (nextExpectedIndex + 1)) {
					return false;
				}

				nextExpectedIndex = configuration[i];
			}

			return true;
		}

		/// <summary>
		/// Returns the painting index for the given socket ID.
		/// </summary>
		/// <param name="socketID">The ID of the socket.</param>
		/// <returns>The index of the painting.</returns>
		private int GetPaintingInSocket (int socketID) {
			if (socketID < 0 || socketID >= OrderedPaintings.Length) {
				// Out of range throws; a valid socket with no painting returns -1.
				throw new System.ArgumentOutOfRangeException("socketID");
			}

			int paintingIndex = -1;

			for(int i = 0; i < OrderedPaintings.Length; i++) {
				if (OrderedPaintings[i] == socketID) {
					paintingIndex = i;
					break;
				}
			}

			return paintingIndex;
		} 

		/// <summary>
		/// Returns a randomized set of painting sockets.
		/// </summary>
		private int[] GetRandomizedPaintingSockets () {
			// Not used by ShufflePuzzle; produces a permutation of 0 to numItems - 1.
			var initConfiguration = new int[numItems];

			// Fill the configuration with an invalid socket index, to indicate the index is not yet filled.
			for (int i = 0; i < numItems; i++) {
				initConfiguration[i] = -1;
			}

			// Fill the configuration index at i with a unique random value.
			for (int i = 0; i < numItems; i++) {
				bool itemFound = false;

				// Loop untill a random value is found, which is not yet taken.
				while (!itemFound) {
					// Pick a number between 0 and max number of items in the list, the upper bound is never included. Example: 0 to 3 results in values 0, 1 or 2.
					int randomNumber = Random.Range(0, numItems);
					bool isAlreadyTaken = false;

					// Slots still -1 never match, since Random.Range gives only 0 or higher.
					for (int j = 0; j < initConfiguration.Length; j++) {
						if (initConfiguration[j] == randomNumber) {
							isAlreadyTaken = true;
							break;
						}
					}

					// Fill the configuration configuration if it's not yet taken.
					if (!isAlreadyTaken) {
						initConfiguration[i] = randomNumber;
						itemFound = true;
					}
				}
			}

			return initConfiguration;
		}

		#endregion
	}
}
