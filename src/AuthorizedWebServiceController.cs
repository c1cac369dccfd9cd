/*
 * Holds the connection settings and the current session for code that calls authorized web
 * services, and turns service failures into one disconnected event. A controller is built either
 * from a login event handler or directly from an existing session. With a handler, its logged-in
 * and logged-out events keep SessionAuthenticationInfo current. Subclasses react through the
 * virtual OnUserLoggedIn and OnUserLoggedOut hooks. The file also declares the event argument
 * types for login and disconnection, and the session record, whose equality compares user ID,
 * session ID and session name.
 */
using System;
using UnityEngine;

public class WebServiceDisconnectedEventArgs : EventArgs
{
    public WebServiceDisconnectedEventArgs(WebService.DisconnectedCause disconnectCause)
    {
        DisconnectCause = disconnectCause;
    }

    public WebService.DisconnectedCause DisconnectCause
    {
        get;
        private set;
    }
}

//make this abstract, so we can derive from it...
public abstract class AuthorizedWebServiceController : IAuthorizationFailedHandler, IAuthorizedWebServiceController, IWebServiceErrorHandler
{
#region Public Delegates
    /// <summary>
    /// Raised with the cause whenever an authorization failure or a general service error is
    /// reported through the two callback methods below.
    /// </summary>
    public event EventHandler<WebServiceDisconnectedEventArgs> disconnectedEvent;
#endregion

#region private members
    private ILoginEventHandler loginEventHandler;
#endregion

#region Public Properties
    public string WebserviceUrl
    {
        get;
        private set;
    }

    public IWebServiceAuthorizationStrategy AuthorizationStrategy
    { 
        get; 
        private set; 
    }

    public SessionAuthenticationInfo SessionAuthenticationInfo
    { 
        get; 
        private set; 
    }

    /// <summary>
    /// Becomes true once any session object is set, including the placeholder stored after logout,
    /// so it does not mean the session is usable; check IsValid for that.
    /// </summary>
    public bool HasSessionAuthorizationInfo
    {
        get { return SessionAuthenticationInfo == null ? false : true; }
    }

    public ILoginEventHandler LoginEventHandler
    {
        get { return loginEventHandler; } 
        // The old handler is unsubscribed before the new one is subscribed, so swapping handlers
        // never leaves the controller listening to two sources. Assigning null only detaches.
        set
        {
            if (loginEventHandler != null)
            {
                loginEventHandler.loggedInEvent -= HandleLoggedInEvent;
                loginEventHandler.loggedOutEvent -= HandleLoggedOutEvent;
            }

            loginEventHandler = value;

            if (loginEventHandler != null)
            {
                loginEventHandler.loggedInEvent += HandleLoggedInEvent;
                loginEventHandler.loggedOutEvent += HandleLoggedOutEvent;
            }
        }
    }
#endregion

#region Constructor
    /// <summary>
    /// This constructor leaves SessionAuthenticationInfo null until the first logged-in event
    /// arrives. The session-based constructor below subscribes to no login events at all, so its
    /// session only changes if a handler is assigned later.
    /// </summary>
    public AuthorizedWebServiceController(ILoginEventHandler loginEventHandler, string webserviceUrl, IWebServiceAuthorizationStrategy authorizationStrategy)
    {
        if (string.IsNullOrEmpty(webserviceUrl))
        { throw new ArgumentNullException("webserviceUrl"); }

        if (authorizationStrategy == null)
        { throw new ArgumentNullException("authorizationStrategy"); }

        this.WebserviceUrl = webserviceUrl;
        this.AuthorizationStrategy = authorizationStrategy;
        // Assigned through the property rather than the field so that the setter wires up the
        // event subscriptions.
        this.LoginEventHandler = loginEventHandler;
    }

    public AuthorizedWebServiceController(SessionAuthenticationInfo sessionAuthenticationInfo, string webserviceUrl, IWebServiceAuthorizationStrategy authorizationStrategy)
    {
        if (string.IsNullOrEmpty(webserviceUrl))
        { throw new ArgumentNullException("webserviceUrl"); }

        if (authorizationStrategy == null)
        { throw new ArgumentNullException("authorizationStrategy"); }

        this.WebserviceUrl = webserviceUrl;
        this.AuthorizationStrategy = authorizationStrategy;
        this.SessionAuthenticationInfo = sessionAuthenticationInfo;
    }
#endregion Constructor

#region Private Event Handlers
    private void HandleLoggedOutEvent(object sender, EventArgs e)
    {
        OnUserLoggedOut();
        // The hook runs first and can still read the old session. Afterwards a placeholder is
        // stored with user ID -1, empty session strings and version -1.-1, and its IsValid is
        // false.
        SessionAuthenticationInfo = new SessionAuthenticationInfo(-1, string.Empty, string.Empty, -1 , -1);
    }

    private void HandleLoggedInEvent(object sender, LoggedInEventArgs e)
    {
        // The session is stored before the hook runs, so OnUserLoggedIn overrides already see the
        // new value.
        SessionAuthenticationInfo = e.SessionAuthenticationInfo;
        OnUserLoggedIn();
    }
#endregion Private Event Handlers

#region Public Methods
    /// <summary>
    /// Both failure callbacks raise the same event with the same argument type, so subscribers can
    /// tell them apart only by the cause.
    /// </summary>
    public void OnWebServiceAuthorizationFailed(WebService.DisconnectedCause cause)
    {
        EventHelper.RaiseEvent<WebServiceDisconnectedEventArgs>(this, disconnectedEvent, new WebServiceDisconnectedEventArgs(cause));
    }

    public void OnWebServiceError(WebService.DisconnectedCause cause)
    {
        EventHelper.RaiseEvent<WebServiceDisconnectedEventArgs>(this, disconnectedEvent, new WebServiceDisconnectedEventArgs(cause));
    }

    public virtual void OnUserLoggedIn()
    {
    }

    public virtual void OnUserLoggedOut()
    {
    }
#endregion Public Methods
}

//login event classes.
public class LoggedInEventArgs : EventArgs
{
    public LoggedInEventArgs(IUser user, SessionAuthenticationInfo sessionAuthenticationInfo, int periodicAuthorizationTime, int authenticationPollTimeoutSeconds, GameVersion gameVersion)
    {
        User = user;
        SessionAuthenticationInfo = sessionAuthenticationInfo;
        PeriodicAuthorizationTime = periodicAuthorizationTime;
        AuthenticationPollTimeoutSeconds = authenticationPollTimeoutSeconds;
        GameVersion = gameVersion;
    }

    public IUser User
    {
        get;
        private set;
    }

    public SessionAuthenticationInfo SessionAuthenticationInfo
    {
        get;
        private set;
    }

    public int PeriodicAuthorizationTime
    {
        get;
        private set;
    }

    public int AuthenticationPollTimeoutSeconds
    {
        get;
        private set;
    }

    public GameVersion GameVersion
    {
        get;
        private set;
    }
}

public class LoggedOutEventArgs : EventArgs
{
    public LoggedOutEventArgs()
    {
    }
}

/// <summary>
/// Immutable once constructed, because every property has a private setter.
/// </summary>
public class SessionAuthenticationInfo
{
    public SessionAuthenticationInfo(int userID, string sessionID, string sessionName, int versionMajor, int versionMinor)
    {
        UserID = userID;
        SessionID = sessionID;
        SessionName = sessionName;
        VersionMajor = versionMajor;
        VersionMinor = versionMinor;
    }

    public int UserID
    {
        get; 
        private set; 
    }

    public string SessionID
    {
        get; 
        private set; 
    }
    
    public string SessionName
    {
        get; 
        private set; 
    }
    
    public int VersionMajor
    {
        get; 
        private set; 
    }
    public int VersionMinor
    {
        get; 
        private set; 
    }

    public bool IsValid
    {
        // Requires a non-negative user ID and a non-empty session ID and name; the version fields
        // are not checked. For example, (5, "abc", "SESS", -1, -1) is valid, while the logout
        // placeholder (-1, "", "", -1, -1) is not.
        get { return UserID >= 0 && !String.IsNullOrEmpty(SessionID) && !String.IsNullOrEmpty(SessionName); }
    }

    override public bool Equals(object obj)
    {
        if (obj == null || !(obj is SessionAuthenticationInfo))
            return false;
        SessionAuthenticationInfo sessionAuthenticationInfo = (SessionAuthenticationInfo)obj;

        // Version numbers are left out of equality, so two sessions that differ only in version
        // compare equal.
        return sessionAuthenticationInfo.UserID == UserID && sessionAuthenticationInfo.SessionID == SessionID && sessionAuthenticationInfo.SessionName == SessionName;
    }

    public override int GetHashCode()
    {

        // Sums the hashes of the same three fields Equals compares, so equal sessions get equal
        // hash codes. The sum wraps around on overflow in the default unchecked context.
        return UserID.GetHashCode() + SessionID.GetHashCode() + SessionName.GetHashCode();
    }
}
