namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represenation of an interactive object that can be pulled/used by a character.
    /// </summary>
    public interface IPullable
    {
		/// <summary>
		/// Event that is called when the pulling has started.
		/// </summary>
		event System.EventHandler<System.EventArgs> OnStartPullingEvent;

		/// <summary>
		/// Event that is called while pulling.
		/// </summary>
		event System.EventHandler<System.EventArgs> OnPullEvent;

		/// <summary>
		/// Event that is called when the pulling has ended.
		/// </summary>
		event System.EventHandler<System.EventArgs> OnStopPullingEvent;

		/// <summary>
		/// Event that is called when the progress value has changed.
		/// </summary>
		event System.EventHandler<ProgressEventArgs> OnPullProgressChangedEvent;

		/// <summary>
		/// Event that is called when the pulling has been completed.
		/// </summary>
		event System.EventHandler<System.EventArgs> OnPullCompletedEvent;

		/// <summary>
		/// Gets a boolean indicating whether we can pull what is needed to be pulled.
		/// </summary>
		bool CanPull { get; }

		/// <summary>
		/// Gets a value between 0 - 1 indicating how far we have progressed in our pulling.
		/// </summary>
		float PullProgress { get; }

		/// <summary>
		/// Gets a boolean indicating whether this <see cref="Dravotec.AV_Origin.IPullable"/> is completed.
		/// </summary>
		bool IsCompleted { get; }

		/// <summary>
		/// Start Pulling.
		/// </summary>
		void Start();

		/// <summary>
		/// Tells the object we can pull on it.
		/// </summary>
		void Pull();

		/// <summary>
		/// Stop which puts the object into a safe state.
		/// </summary>
		void Stop();

		/// <summary>
		/// Sets this <see cref="Dravotec.AV_Origin.IPullable"/> to completed.
		/// </summary>
		void SetCompleted();

		/// <summary>
		/// Reset this instance.
		/// </summary>
		void Reset();

		/// <summary>
		/// Called when the script should update.
		/// </summary>
		void OnUpdate();
	}
}
