using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for an object that can be turned on/ignited by a torch. 
    /// </summary>
    public interface IIgnitable
    {
		/// <summary>
		/// Gets a boolean indicting whether this object can be turned on or ignited.
		/// </summary>
		bool IsIgnitable { get; }

		/// <summary>
		/// Turn on or ignite this object.
		/// </summary>
		void Ignite();
	}
}
