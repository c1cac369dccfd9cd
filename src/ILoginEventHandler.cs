using System;

/// <summary>
/// Tells when a user logs in to the web service, with the session, and when the user logs out.
/// </summary>
public interface ILoginEventHandler
{
	event EventHandler<LoggedInEventArgs> loggedInEvent;

	event EventHandler<LoggedOutEventArgs> loggedOutEvent;
}
