/*
 * Abstract game state plus its nested StateMachine, which holds states by nonnegative ID and has
 * at most one current state. A switch runs in a fixed order: the static changing event, Unload of
 * the old state, Load of the new one with the old state passed in, then the changed event. Load
 * and Unload are private but reachable from the nested machine, so only a machine drives a state's
 * lifecycle. They raise loadedEvent and unloadedEvent after the subclass hooks, and StateView
 * listens to these events. Update reaches only the current state.
 */
using System;

using System.Collections.Generic;

using UnityEngine;




public abstract class State {
	
	#region static state management
	
	public class StateMachine{
		
		private readonly Dictionary<int, State> states = new Dictionary<int, State>();
		
		/// <summary>
		/// Static, so subscribers hear changes from every StateMachine instance, and it fires
		/// before the old state unloads.
		/// </summary>
		public static event EventHandler<StateChangingEventArgs> staticStateChangingEvent;
		
		public event EventHandler<StateChangedEventArgs> stateChangedEvent;

		public StateMachine(){
		}
		
		public State CurrentState{ get; private set; }
		
		/// <summary>
		/// A state belongs to at most one machine. Duplicate IDs, negative IDs and states owned by
		/// another machine are rejected before ownership is set.
		/// </summary>
		public void AddState(State state){
			if(ContainsState(state)){
				throw new InvalidOperationException("Cannot AddState() when ContainsState() == true");
			}
			
			if(state.ID < 0){
				throw new ArgumentException("State ID < 0");
			}
			
			if(state.ParentStateMachine != null){
				throw new InvalidOperationException("Cannot add a state which is already added to a state machine");
			}
				
			state.ParentStateMachine = this;
			states.Add(state.ID, state);			
		}
		
		public void RemoveState(State state){
			RemoveState(state.ID);
		}
		
		/// <summary>
		/// Clears ownership so the state can be added again. It does not unload the state or change
		/// CurrentState.
		/// </summary>
		public void RemoveState(int id){
			if(!ContainsState(id)){
				throw new InvalidOperationException("Cannot RemoveState() when ContainsState() == false");
			}
			if(states[id].ParentStateMachine != this){
				throw new InvalidOperationException("Cannot remove a state which is not added to a state machine");
			}
			states[id].ParentStateMachine = null;
			states.Remove(id);
		}
		
		public bool ContainsState(State state){
			return ContainsState(state.ID);
		}
		
		public bool ContainsState(int id){
			return states.ContainsKey(id);
		}
		
		public void SetState(int id){
			if(!states.ContainsKey(id)){
				throw new ArgumentException("No state with the specified ID (" + id + ") exists in this state machine");
			}
			State newState = states[id];
			// Setting the state that is already current does nothing and raises no events.
			if(CurrentState != newState){
				EventHelper.RaiseEvent(this, staticStateChangingEvent, new StateChangingEventArgs(CurrentState, newState));
				
				if(CurrentState != null){
					CurrentState.Unload();
				}
				State previousState = CurrentState;
				CurrentState = newState;
				newState.Load(previousState);
				
				EventHelper.RaiseEvent(this, stateChangedEvent, new StateChangedEventArgs(previousState, CurrentState));
			}
		}
		
		public void SetState(string name){
			// Linear search over the dictionary. If names repeat, whichever state is enumerated
			// first is chosen.
			foreach(KeyValuePair<int, State> state in states){
				if(state.Value.Name == name){
					SetState(state.Key);
					return;
				}
			}
			throw new ArgumentException("No state with the specified name (" + name + ") exists in this state machine");
		}
		
		/// <summary>
		/// Unloads without raising the static changing event, and the changed event reports null as
		/// the new current state.
		/// </summary>
		public void Stop(){
			if(CurrentState != null){
				State state = CurrentState;
				CurrentState.Unload();
				CurrentState = null;
				
				EventHelper.RaiseEvent(this, stateChangedEvent, new StateChangedEventArgs(state, null)); 
			}
		}
		
		public void Update(){
			if(CurrentState != null){
				CurrentState.Update();
			}
		}
	}

	#endregion
	
	public event EventHandler<EventArgs> loadedEvent;
	
	public event EventHandler<EventArgs> unloadedEvent;

	public abstract event ContextEventHandler<State> doneLoadingEvent;
	
	public abstract int ID{ get; }
	public abstract string Name{ get; }
	public abstract bool IsLoaded{ get; }
	public abstract bool IsLoading{ get; }
	
	public virtual float LoadingProgressPercentage{
		get{
			return 0;
		}
	}
	
	/// <summary>
	/// Set only by AddState and RemoveState of the owning machine.
	/// </summary>
	public StateMachine ParentStateMachine{ get; private set; }
	
	private void Update(){
		OnUpdate();
	}
	
	private void Load(State previousState){
		OnLoad(previousState);
		EventHelper.RaiseEvent(this, loadedEvent, new EventArgs());
	}
	
	private void Unload(){
		OnUnload();
		EventHelper.RaiseEvent(this, unloadedEvent, new EventArgs());
	}
	
	protected abstract void OnLoad(State previousState);
	
	protected abstract void OnUnload();
	
	protected abstract void OnUpdate();

	public class StateChangingEventArgs : EventArgs {
		
		public StateChangingEventArgs(State previousState, State newState){
			PreviousState = previousState;
			NewState = newState;
		}
		
		public State PreviousState{ get; private set; }
		public State NewState{ get; private set; }
	}
	
	public class StateChangedEventArgs : EventArgs {
		
		public StateChangedEventArgs(State previousState, State currentState){
			PreviousState = previousState;
			CurrentState = currentState;
		}
		
		public State PreviousState{ get; private set; }
		public State CurrentState{ get; private set; }
	}
}
