using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Representation of a connection area in the Broken radio puzzle.
    /// </summary>
    public interface IBrokenRadioPuzzleConnectionArea
    {
		/// <summary>
		/// Event called if the connection area's selected state has changed.
		/// </summary>
		event System.EventHandler<System.EventArgs> OnSelectionChangedEvent;

		/// <summary>
		/// Event called if the wires of the connection area has changed.
		/// </summary>
		event System.EventHandler<System.EventArgs> OnWiresChangedEvent;

		/// <summary>
		/// Event called if the puzzle is considered completed.
		/// </summary>
		event System.EventHandler<System.EventArgs> OnPuzzleCompletedEvent;

		/// <summary>
		/// Gets a boolean indication if the connection area is selected (player controlled).
		/// </summary>
		bool IsSelected { get; }

		/// <summary>
		/// Gets the number of wires that can attach to this connection area.
		/// </summary>
		int NumberOfWires { get; }

		/// <summary>
		/// Gets if the given indext in the In pin set is actually connected.
		/// </summary>
		/// <param name="index">Index to check</param>
		/// <returns>if the index is connected </returns>
		bool IsInIndexConnected(int index);

		/// <summary>
		/// Gets the index for a given own index
		/// </summary>
		/// <param name="index">In index to get the in index for.</param>
		/// <returns>The index on which the given index maps to on the next connection area.</returns>
		int GetInIndexForInIndex(int index);

		/// <summary>
		/// Gets the index for a given own index
		/// </summary>
		/// <param name="index">In index to get the out index for.</param>
		/// <returns>The index that this given index maps to on the next connection area.</returns>
		int GetOutIndexForInIndex(int index);

		/// <summary>
		/// Resets the wires.
		/// </summary>
		void ResetWires();

		/// <summary>
		/// Sets the next wires.
		/// </summary>
		void SetNextWires();

		/// <summary>
		/// Sets the previous wires.
		/// </summary>
		void SetPrevWires();
		
		/// <summary>
		/// Sets the selected.
		/// </summary>
		/// <param name="selected">If set to <c>true</c> selected.</param>
		void SetSelected(bool selected);

		/// <summary>
		/// Puzzle has been completed and things can be fixed.
		/// </summary>
		void PuzzleCompleted();
	}
}
