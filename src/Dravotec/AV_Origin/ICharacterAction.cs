namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represenetation of an action a character can execute.
    /// </summary>
    public interface ICharacterAction
    {
		/// <summary>
		/// Event raised when the actions has started
		/// </summary>
		event ContextEventHandler<ICharacterAction> OnActionStarted;

		/// <summary>
		/// Event called whenever the action is done
		/// </summary>
		event ContextEventHandler<ICharacterAction> OnActionEnded;

		/// <summary>
		/// Gets the Character the action is attached to
		/// </summary>
		ICharacter Character { get; }

		/// <summary>
		/// Gets the priority of the action
		/// </summary>
		int Priority { get; }

		/// <summary>
		/// Check whether it should start.
		/// </summary>
		bool CanExecuteAction();

		/// <summary>
		/// Equals ICommand.IsDone
		/// </summary>
		bool HasFinishedExecution();
		
		/// <summary>
		/// Equals ICommand.IsStarted
		/// </summary>
		void BeginExecution();

		/// <summary>
		/// Is called each frame after BeginExecution and before FinishExecution
		/// </summary>
		void ContinuousExecution();

		/// <summary>
		/// Equals ICommand.Update
		/// </summary>
		void FinishExecution();
    }
}
