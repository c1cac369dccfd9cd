using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Controller for the whip.
    /// </summary>
    public interface IWhipController
    {
		/// <summary>
		/// Gets the position.
		/// </summary>
		/// <value>The position.</value>
		Vector3 Position { get; }

		/// <summary>
		/// Gets a boolean indicating whether the whip can throw.
		/// </summary>
		/// <value><c>true</c> if can throw; otherwise, <c>false</c>.</value>
		bool CanThrow { get; }

		/// <summary>
		/// Gets a boolean indicating whether the whip is returned to original position.
		/// </summary>
		/// <value><c>true</c> if is returned; otherwise, <c>false</c>.</value>
		bool IsReturned { get; }

		/// <summary>
		/// Gets the model.
		/// </summary>
		/// <value>The model.</value>
		IWhipModel Model { get; }


		/// <summary>
		/// Throw towards target.
		/// </summary>
		/// <param name="target">Target.</param>
		void Throw(IWhipTarget target);
		/// <summary>
		/// Returns the whip to its original position over time.
		/// </summary>
		void Return();
		/// <summary>
		/// Returns the whip to its original position immediately.
		/// </summary>
		void ReturnInstant();
	}
}
