/*
 * Declares a machine that holds prioritized states, exposes the active one and raises an event
 * when a state activates.
 */
namespace Dravotec.Common.PriorityStateMachine
{
	public interface IPriorityStateMachine<T> where T : IPriorityState
	{
		event ContextEventHandler<T> OnStateActivatedEvent;

		bool HasActiveState { get; }
		T ActiveState { get; }

		void AddState( T state );
		void RemoveState( T state );

		void OnUpdate();
	}
}
