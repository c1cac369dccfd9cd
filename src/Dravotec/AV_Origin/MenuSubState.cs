using System;

namespace Dravotec.AV_Origin
{
	using UnityEngine;

	/// <summary>
	/// Event information for a change from one menu sub state to another.
	/// </summary>
	// ReSharper disable once CheckNamespace
	public class MenuSubStateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the ID of the sub-state that asked for the change and the ID to switch to.
		/// </summary>
		public MenuSubStateChangedEventArgs(int prevStateId, int nextStateId)
		{
			PrevStateId = prevStateId;
			NextStateId = nextStateId;
		}

		/// <summary>
		/// Gets the identifier of the sub state that raised the change.
		/// </summary>
		public int PrevStateId { get; private set; }

		/// <summary>
		/// Gets the identifier of the sub state to go to.
		/// </summary>
		public int NextStateId { get; private set; }
	}

	/// <summary>
	/// Menu sub state can be used by partial menu states to push/pop menu windows and controls to.
	/// </summary>
	// ReSharper disable once CheckNamespace
	public class MenuSubState : State
	{
		/// <summary>
		/// Flag used to mark the end of the substate's lifetime.
		/// </summary>
		private bool isLoaded;

		/// <summary>
		/// The unique identifier for this sub state.
		/// </summary>
		private int stateID;

		/// <summary>
		/// The unique name for this sub state.
		/// </summary>
		private string stateName;

		/// <summary>
		/// Reference to the window to open and close.
		/// </summary>
		private IMenuSubWindow menuWindow;
		
		/// <summary>
		/// The ID has to be unique within the menu sub-state machine, because MenuState removes
		/// sub-states by ID.
		/// </summary>
		public MenuSubState(int stateID, string stateName, IMenuSubWindow menuWindow)
		{
			this.stateID = stateID;
			this.stateName = stateName;
			this.menuWindow = menuWindow;
		}

		/// <summary>
		/// Gets or sets the external done loading event that only forwards the current instance.
		/// </summary>
		public sealed override event ContextEventHandler<State> doneLoadingEvent;

		/// <summary>
		/// Raised when a sub state change occurs.
		/// </summary>
		public event EventHandler<MenuSubStateChangedEventArgs> subStateChanged;

		/// <summary>
		/// Gets the unique numeric identifier of type <see cref="State.ID"/>. This value is set at game start and always the same.
		/// </summary>
		public override int ID
		{
			get
			{
				return this.stateID;
			}
		}

		/// <summary>
		/// Gets the unique human readable name of type <see cref="State.Name"/>.
		/// </summary>
		public override string Name
		{
			get
			{
				return this.stateName;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is loaded.
		/// </summary>
		/// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
		public override bool IsLoaded
		{
			get
			{
				return this.isLoaded;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is loading. Not used in the menu sub states.
		/// </summary>
		/// <value><c>true</c> if this instance is loading; otherwise, <c>false</c>.</value>
		public override bool IsLoading
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the loading progress percentage. Not used in the menu sub states.
		/// </summary>
		/// <value>The loading progress percentage.</value>
		public override float LoadingProgressPercentage
		{
			get
			{
				return 1.0f;
			}
		}

		/// <summary>
		/// Called by the state machine when this state is set as target.
		/// </summary>
		protected override void OnLoad(State previousState)
		{
			// The window is opened before IsLoaded turns true, so OnUpdate never polls a window
			// that is not open.
			this.menuWindow.Open();
			this.isLoaded = true;
			EventHelper.RaiseEvent(this, this.doneLoadingEvent);
		}

		/// <summary>
		/// Called by the state machine when this state is removed.
		/// </summary>
		protected override void OnUnload()
		{
			this.menuWindow.Close();
			this.isLoaded = false;
		}

		/// <summary>
		/// Called on each frame.
		/// </summary>
		protected override void OnUpdate()
		{
			// Keeps the window from being polled once OnUnload has closed it.
			if (this.IsLoaded)
			{
				// The window returns the ID it wants to be in; returning this sub-state's own ID
				// means stay.
				int nextStateId = this.menuWindow.OnUpdate();
				if (nextStateId != this.ID)
				{
					// The event keeps firing on every frame for as long as the window returns
					// another ID and this sub-state is still active.
					EventHelper.RaiseEvent(this, this.subStateChanged, new MenuSubStateChangedEventArgs(this.ID, nextStateId));
				}
			}
		}
	}
}
