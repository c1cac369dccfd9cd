/*
 * Wraps six named puzzle buttons behind one static gate: while CanRecieveInput is false, every
 * query returns false whatever LimitedInput would report.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    /// <summary>
    /// Handles puzzle input (and input filtering when no puzzle is active).
    /// </summary>
    public static class PuzzleInput {
        /// <summary>
        /// Starts false, so no puzzle input is seen until some code sets it; because it is static,
        /// it applies to every puzzle at once.
        /// </summary>
        public static bool CanRecieveInput = false;

        public static bool IsLimitedPuzzleUp () {
            if (!CanRecieveInput) {
                return false;
            }

            return LimitedInput.GetButton("PuzzleUp");
        }

        public static bool IsLimitedPuzzleDown () {
            if (!CanRecieveInput) {
                return false;
            }

            return LimitedInput.GetButton("PuzzleDown");
        }

        public static bool IsLimitedPuzzleLeft () {
            if (!CanRecieveInput) {
                return false;
            }

            return LimitedInput.GetButton("PuzzleLeft");
        }

        public static bool IsLimitedPuzzleRight () {
            if (!CanRecieveInput) {
                return false;
            }

            return LimitedInput.GetButton("PuzzleRight");
        }

        public static bool IsLimitedPuzzleInteract () {
            if (!CanRecieveInput) {
                return false;
            }

            return LimitedInput.GetButton("PuzzleInteract");
        }

        public static bool IsLimitedPuzzleInteractAlt () {
            if (!CanRecieveInput) {
                return false;
            }

            return LimitedInput.GetButton("PuzzleInteractAlt");
        }
    }
}
