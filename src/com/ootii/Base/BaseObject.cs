namespace com.ootii.Base
{
	/// <summary>
	/// Call back for GUID changes
	/// </summary>
	public delegate void GUIDChangedDelegate(string rOldGUID, string rNewGUID);

	/// <summary>
	/// Minimum definition of an object managed by the ModelManager
	/// </summary>
	public interface IBaseObject
	{
		/// <summary>
		/// Unique ID of this object
		/// </summary>
		string GUID { get; set; }

		/// <summary>
		/// Name of the object
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Contruct a new GUID for this object
		/// </summary>
		/// <returns>The constructed ID</returns>
		string GenerateGUID();

		/// <summary>
		/// Perform setup after the object has been deserialized
		/// </summary>
		void OnDeserialized();

		/// <summary>
		/// Perform setup after the object has been deserialized and all objects have been deserialized (optional)
		/// </summary>
		void OnPostDeserialized();
	}
}
