using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represenation of something that can be selected in the dynamite puzzle.
    /// </summary>
    public interface IDynamiteMixerSelectable
    {
		/// <summary>
		/// Event that is called when the bucket is activated.
		/// </summary>
		event EventHandler<object, System.EventArgs> OnBucketActivatedEvent;

		/// <summary>
		/// Gets a boolean indicating whether or not the bucket is doing some work.
		/// </summary>
		bool IsBusy { get; }

		/// <summary>
		/// Indicates if this option is the correct dynamite miz component
		/// </summary>
		bool IsCorrect { get; }

		/// <summary>
		/// Set the bucket selected.
		/// </summary>
		/// <param name="selected">If set to <c>true</c> set to selected.</param>
		void SetSelected(bool selected);

		/// <summary>
		/// Activate the bucket to do its work.
		/// </summary>
		void Activate();

		/// <summary>
		/// Called when the script should update.
		/// </summary>
		void OnUpdate();
	}
}
