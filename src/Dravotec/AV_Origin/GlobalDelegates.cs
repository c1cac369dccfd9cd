namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Global predicate.
	/// </summary>
	public delegate bool IsDone();

	/// <summary>
	/// On GameBehaviour initialized.
	/// </summary>
	/// <param name="GameBehaviour">Game behaviour.</param>
	public delegate void OnGameBehaviourInitialized( GameBehaviour GameBehaviour );

	/// <summary>
	/// On GameState started.
	/// </summary>
	/// <param name="GameState">Game state.</param>
	public delegate void OnGameStateStarted( GameState GameState );

	/// <summary>
	/// On user settings loaded.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="saveExisted">If set to <c>true</c> save existed.</param>
	public delegate void OnUserSettingsLoaded( bool success, bool saveExisted );

	/// <summary>
	/// Update blocker.
	/// </summary>
	public delegate bool UpdateBlocker();
}
