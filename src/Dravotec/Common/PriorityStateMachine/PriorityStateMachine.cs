/*
 * Keeps a list of states and allows at most one to be active at a time. On each update the active
 * state may first deactivate itself. Then the highest-priority state that agrees to activate, and
 * strictly outranks the active one, replaces it. Finally every state, active or not, gets its own
 * update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.Common.PriorityStateMachine
{
	public class PriorityStateMachine<T> : IPriorityStateMachine<T>
		where T : class, IPriorityState
	{
		public event ContextEventHandler<T> OnStateActivatedEvent;

		public bool HasActiveState{ get { return ActiveState != null; } }
		public T ActiveState { get; private set; }

		protected readonly List<T> _states;

		public PriorityStateMachine()
		{
			_states = new List<T>();
		}

		public PriorityStateMachine(IEnumerable<T> states)
		{
			_states = new List<T>(states);
		}

		public virtual void AddState(T state)
		{
			_states.Add(state);
		}

		public virtual void RemoveState(T state)
		{
			// Deactivating before removal also clears ActiveState.
			if (state.IsActive)
			{
				DeactiveState(state);
			}

			_states.Remove(state);
		}

		public virtual void OnUpdate()
		{
			UpdateStateChanges();
			UpdateStates();
		}

		private void UpdateStateChanges()
		{
			if (HasActiveState)
			{
				if (ActiveState.TestDeactivate())
				{
					DeactiveState(ActiveState);
				}
			}

			// With nothing active, any priority above int.MinValue can win. A state with the same
			// priority as the active one never replaces it.
			int highestPriority = HasActiveState ? ActiveState.Priority : int.MinValue;
			T newState = null;

			// Example: active priority 2, with later states of priority 3 and 5 that both agree.
			// The bar rises to 3, then to 5, so the priority 5 state wins. Of two agreeing states
			// with equal priority, the earlier wins. TestActivate is called only on states above
			// the current bar.
			for (int i = 0; i < _states.Count; i++)
			{
				T state = _states[i];
				if(state.Priority > highestPriority)
				{
					// Consider this state if its priority is higher than the currently highest priority
					// This will avoid the state if its priority is lower or the same as that of the current state

					if (state.TestActivate())
					{
						highestPriority = state.Priority;
						newState = state;
					}
				}
			}

			if (newState != null)
			{
				ChangeState(newState);
			}
		}

		private void UpdateStates()
		{
			for (int i = 0; i < _states.Count; i++)
			{
				_states[i].OnUpdate();
			}
		}

		private void ChangeState(T newState)
		{
			if(ActiveState != null)
			{
				DeactiveState(ActiveState);
			}

			ActivateState(newState);
		}

		private void ActivateState(T state)
		{
			ActiveState = state;
			state.Activate();

			// The event fires after Activate has run.
			EventHelper.RaiseEvent(state, OnStateActivatedEvent);
		}

		private void DeactiveState(T state)
		{
			// ActiveState is cleared before Deactivate is called.
			ActiveState = null;
			state.Deactivate();
		}
	}
}
