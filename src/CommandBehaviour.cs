using System;
using System.Collections;
using UnityEngine;


// Useful for delayed-execution commands, where the command should get executed asynchronously
public abstract class CommandBehaviour : MonoBehaviour, ICommand
{
	// Class Members
		#region Class Members

		// Public Fields
		public float Delay;
		/// <summary>
		/// When set, repeated Execute() calls after the first are ignored; HasExecuted stays true
		/// for the lifetime of the component.
		/// </summary>
		public bool executeOnlyOnce;
		public bool executeAtStart;
		
		protected abstract void DoExecute();

		#endregion


	// Class properties
		#region Properties
		
		public bool HasExecuted
		{
			get { return hasExecuted; }
		}
		
		public virtual bool CanExecute
		{
			get { return true; }
		}
		
		#endregion


	// Unity Engine Callbacks
		#region Unity Engine Callbacks

		protected virtual void Start()
		{
			// Cached once so OnDestroy removes the very same delegate instance that
			// ExecuteCoroutine registered.
			delayedExecuteFunc = DelayedExecuteAction;
	
			// Execute commands on Start if specified, to prevent double-execution with other components like CommandExecuter
			if(executeAtStart)
				Execute();
		}

		protected virtual void OnDestroy()
		{
	        // All function-based delayed commands are processed through the UpdateAction component.
	        // If this component is destroyed first, the commands won't be processed,
	        // so we need to unregister the command here.
	        UpdateAction.RemoveAction(delayedExecuteFunc);
		}
		
		#endregion

	
	// Methods
		#region Methods

		public void Execute()
		{
			// CanExecute is checked before the once-only rule, so a command that cannot execute
			// throws even if it already ran.
			if (!CanExecute)
				throw new InvalidOperationException("Can't Execute() when !CanExecute (" + GetType() + ")");
			
			// Only ever execute once
			if (!hasExecuted || !executeOnlyOnce)
			{
				// Set before any delay elapses, so a delayed command already counts as executed
				// while it is still waiting.
				hasExecuted = true;

				// Execute the physical command somehow
				if (Delay > 0f)
					StartCoroutine("ExecuteCoroutine");
				else
					DoExecute();
			}
		}

		/// <summary>
		/// Invoked by name, both from Execute and from CommandExecuter; renaming it silently breaks
		/// those string calls.
		/// </summary>
		IEnumerator ExecuteCoroutine()
		{
			yield return new WaitForSeconds(Delay);

			// Schedule the command for delayed execution
			UpdateAction.AddAction(delayedExecuteFunc);
		}

		/// <summary>
		/// Returning false lets UpdateAction run this once.
		/// </summary>
		private bool DelayedExecuteAction()
		{
			DoExecute();
			return false;
		}

		#endregion

	// Private memebers
		#region Private Data Members

		private bool hasExecuted;
		private Func<bool> delayedExecuteFunc;
		#endregion
}
