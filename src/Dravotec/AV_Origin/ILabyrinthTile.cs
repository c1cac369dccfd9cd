using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Representation of a tile in the labyrinth.
    /// </summary>
    public interface ILabyrinthTile
    {
		/// <summary>
		/// Event that is called when the player has entered the tile.
		/// </summary>
		event ContextEventHandler<ILabyrinthTile> OnTileEnteredEvent;

		/// <summary>
		/// Event that is called when the tile is activated.
		/// </summary>
		event ContextEventHandler<ILabyrinthTile> OnTileActivatedEvent;

		/// <summary>
		/// Event that is called when the tile is deactivated.
		/// </summary>
		event ContextEventHandler<ILabyrinthTile> OnTileDeactivatedEvent;

		/// <summary>
		/// Gets the top gate.
		/// </summary>
		ILabyrinthGate TopGate { get; }

		/// <summary>
		/// Gets the bottom gate.
		/// </summary>
		ILabyrinthGate BottomGate { get; }

		/// <summary>
		/// Gets the left gate.
		/// </summary>
		ILabyrinthGate LeftGate { get; }

		/// <summary>
		/// Gets the right gate.
		/// </summary>
		ILabyrinthGate RightGate { get; }

		/// <summary>
		/// A boolean indicating whether this tile is activated.
		/// </summary>
		bool IsActivated { get; }

		/// <summary>
		/// Gets the X component of the grid location of this tile.
		/// </summary>
		int GridX { get; }

		/// <summary>
		/// Gets the Y component of the grid location of this tile.
		/// </summary>
		int GridY { get; }

		/// <summary>
		/// Initialize the tile to a certain grid location.
		/// </summary>
		void Initialize(int x, int y);

		/// <summary>
		/// Activate the tile.
		/// </summary>
		void Activate();

		/// <summary>
		/// Deactivate the tile.
		/// </summary>
		void Deactivate();

		/// <summary>
		/// Sets whether this is the target tile.
		/// </summary>
		/// <param name="isTarget">If set to <c>true</c> this tile is the target.</param>
		void SetTarget(bool isTarget);

		/// <summary>
		/// Sets the tile config.
		/// </summary>
		/// <param name="config">Config.</param>
		void SetTileConfig(LabyrinthPuzzleConfig.LabyrinthTileConfig config);
	}
}
