/*
 * Base for GUI views tied to one State. The view starts drawing when that state raises loadedEvent
 * and stops when it raises unloadedEvent, switching its subscription between the two events so
 * each transition is handled once. Draw and OnUpdate forward to the subclass hooks.
 */
using System;


using UnityEngine;

using Dravotec;




namespace Dravotec{
	public abstract class StateView : IGUIElement {
		
		protected int hudDepth;
		
		/// <summary>
		/// EnabledState is assigned through the abstract setter, so a subclass's setter runs before
		/// that subclass's constructor body. If the state is already loaded here, OnStartedDrawing
		/// waits for its next load.
		/// </summary>
		public StateView(State enabledState, int hudDepth = 0){
			this.EnabledState = enabledState;
			this.hudDepth = hudDepth;
			EnabledState.loadedEvent += HandleStateLoaded;
		}
		
		public abstract State EnabledState{ get; set; }
		
		private void HandleStateLoaded(object sender, EventArgs e){
			EnabledState.loadedEvent -= HandleStateLoaded;
			EnabledState.unloadedEvent += HandleStateUnloaded;
			OnStartedDrawing();
		}
		
		private void HandleStateUnloaded(object sender, EventArgs e){
			EnabledState.unloadedEvent -= HandleStateUnloaded;
			EnabledState.loadedEvent += HandleStateLoaded;
			OnStoppedDrawing();
		}
		
		public void Draw(){
			OnDraw();
		}
		
		public void OnUpdate(){
			OnUpdated();
		}
		
		public abstract bool IsOverView(float x, float y);
		
		protected abstract void OnDraw();
		
		protected abstract void OnUpdated();
		
		protected abstract void OnStartedDrawing();
		
		protected abstract void OnStoppedDrawing();
	}
}
