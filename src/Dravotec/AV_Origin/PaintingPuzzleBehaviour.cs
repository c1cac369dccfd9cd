using UnityEngine;

namespace Dravotec.AV_Origin {
    /// <summary>
    /// Behavior for a painting puzzle.
    /// </summary>
    public class PaintingPuzzleBehaviour : ChangeCameraPuzzleBehaviour {
        /// <summary>
        /// All the painting sockets in order.
        /// </summary>
        [SerializeField]
        [Header("PaintingPuzzle Settings")]
        Transform[] paintingSockets = null;

        /// <summary>
        /// All the paintings.
        /// </summary>
        [SerializeField]
        Transform[] paintings = null;

        /// <summary>
        /// Visualization of the hovered socket.
        /// </summary>
        [SerializeField]
        GameObject hoverObject = null;

        /// <summary>
        /// Visualization of a selected painting.
        /// </summary>
        [SerializeField]
        GameObject selectionObject = null;

        /// <summary>
        /// The sound, which will be played on selection a painting.
        /// </summary>
        [SerializeField]
        [Header("Audio")]
        AudioClip selectPaintingAudio = null;

        /// <summary>
        /// The sound, which will be played on moving a painting.
        /// </summary>
        [SerializeField]
        AudioClip movePaintingAudio = null;

        /// <summary>
        /// The sound, which will be played on placing a painting.
        /// </summary>
        [SerializeField]
        AudioClip placePaintingAudio = null;

        /// <summary>
        /// The sound, which will be played on completing the puzzle.
        /// </summary>
        [SerializeField]
        AudioClip puzzleCompleteAudio = null;

        /// <summary>
        /// Audio source to play audio from.
        /// </summary>
        [SerializeField]
        AudioSource audioSource = null;

        /// <summary>
        /// The view of the puzzle.
        /// </summary>
        PaintingPuzzleView puzzleView;

        PaintingPuzzle puzzle;

        protected override IPuzzle GetPuzzle() {
            // The painting count fixes the puzzle size; the sockets array must be at least as
            // long.
            puzzle = new PaintingPuzzle(UniquePuzzleID, paintings.Length);
            // The view subscribes to the puzzle's events and must be created together with it.
            puzzleView = new PaintingPuzzleView(puzzle, paintings, paintingSockets, selectionObject, hoverObject, selectPaintingAudio, movePaintingAudio, placePaintingAudio, puzzleCompleteAudio, audioSource);
            return puzzle;
        }

        protected override void Update() {
            base.Update();

            // Runs every frame after the base update, which drives the letter fade.
            puzzleView.Update();
        }

        protected override void OnDestroy() {
            base.OnDestroy();

            // Null when GetPuzzle was never called; Dispose unhooks the view's handlers from the
            // puzzle.
            if (puzzleView != null) {
                puzzleView.Dispose();
            }
        }
    }
}
