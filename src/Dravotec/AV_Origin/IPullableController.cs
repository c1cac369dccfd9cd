namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Controller for anything that can be pulled by the player (eg: ropes).
    /// </summary>
    public interface IPullableController
    {
		/// <summary>
		/// Gets a boolean indicating whether the character is pulling.
		/// </summary>
		bool IsPulling { get; }

		/// <summary>
		/// Gets the pullable the character is interacting with.
		/// </summary>
		IPullable Pullable { get; }

		/// <summary>
		/// Gets a boolean indicating if there is blocking where input is blocked.
		/// </summary>
		bool IsPullInputBlocked { get; }

		/// <summary>
		/// Adds a blocker that blocks input.
		/// </summary>
		/// <param name="blocker">The blocker that blocks input.</param>
		void AddPullBlocker(PlayerController.isBlockingInput blocker);

		/// <summary>
		/// Removes a blocker that blocks input.
		/// </summary>
		/// <param name="blocker">The blocker that doesn't blocks input anymore.</param>
		void RemovePullBlocker(PlayerController.isBlockingInput blocker);

		/// <summary>
		/// Begins pulling.
		/// </summary>
		/// <param name="pullable">The pullable to pull.</param>
		void BeginPull(IPullable pullable);

		/// <summary>
		/// Stops pulling.
		/// </summary>
		void StopPull();

		/// <summary>
		/// Method that is called every frame to update.
		/// </summary>
		void OnUpdate();
	}
}
