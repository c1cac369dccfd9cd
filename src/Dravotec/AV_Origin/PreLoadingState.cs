using System;

namespace Dravotec.AV_Origin
{
	using UnityEngine;
	/// <summary>
	/// Preloading state is the state we are in the first time we run the game.
	/// It reports itself as loaded as soon as it is set.
	/// </summary>
	// ReSharper disable once CheckNamespace
	public class PreLoadingState : State
	{
		/// <summary>
		/// Flag set when the state is loaded.
		/// </summary>
		private bool _isLoaded;

		public PreLoadingState()
		{			
		}

		/// <summary>
		/// Gets or sets the internal done loading event handler. Only forwards the current instance.
		/// </summary>
		/// <value>The internal done loading event.</value>
		public sealed override event ContextEventHandler<State> doneLoadingEvent;

		public event EventHandler<EventArgs> OnInGameMenuOpenedEvent;

		/// <summary>
		/// Gets the unique numeric identifier of type <see cref="State.ID"/>. This value is set at game start and always the same.
		/// </summary>
		public override int ID
		{
			get
			{
				return 50;
			}
		}

		/// <summary>
		/// Gets the unique human readable name of type <see cref="State.Name"/>.
		/// </summary>
		public override string Name
		{
			get
			{
				return "Preloading";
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
				return _isLoaded;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is loading. Always returns false.
		/// </summary>
		/// <value><c>true</c> if this instance is loading; otherwise, <c>false</c>.</value>
		public override bool IsLoading
		{
			get
			{
				return false;
			}
		}

		// ReSharper disable once RedundantOverridenMember
		/// <summary>
		/// Called from the statemachine when this state is set as the target state. Marks the state as loaded.
		/// </summary>
		protected override void OnLoad(State previousState)
		{
			// The flag is set before the event so the listener sees IsLoaded as true.
			_isLoaded = true;
			EventHelper.RaiseEvent(this, doneLoadingEvent);
		}

		/// <summary>
		/// Called when this state will be removed by the statemachine.
		/// </summary>	
		protected override void OnUnload()
		{
			_isLoaded = false;
		}

		/// <summary>
		/// Called on each frame for as long as the state is active.
		/// </summary>
		protected override void OnUpdate()
		{
			if (_isLoaded)
			{

			}
		}
	}
}
