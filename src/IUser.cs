using System.Collections.Generic;

/// <summary>
/// A user has an ID, a list of role names and a developer flag.
/// </summary>
public interface IUser
{
	/// <summary>
	/// The User's ID
	/// </summary>
	int UserID { get; }
	
	/// <summary>
	/// A list of roles that this user can play
	/// </summary>
	List<string> Roles { get; }
	
	bool IsDeveloper { get; }
}
