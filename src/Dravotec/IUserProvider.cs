using System;

namespace Dravotec
{
    /// <summary>
    /// Interface for systems that keep track of the game's user
    /// </summary>
    public interface IUserProvider
    {
        /// <summary>
        /// Event fired when booting the user is completed
        /// </summary>
        event EventHandler BootCompletedEvent;

        /// <summary>
        /// Event fired when user login is completed
        /// </summary>
        event EventHandler<UserLoginCompletedEventArgs> UserLoginCompletedEvent;

        /// <summary>
        /// Event fired when user login is requested by system
        /// </summary>
        event EventHandler RequestsUserLoginEvent;

        /// <summary>
        /// Event fired when the game is paused due to system events
        /// </summary>
        event EventHandler RequestsPauseGameEvent;

        /// <summary>
        /// Raised when HasLostController changes value.
        /// </summary>
        event EventHandler HasLostControllerChangedEvent;


        /// <summary>
        /// Gets if this user provider no longer has access to any of the system's controllers
        /// Used for PlayStation4
        /// </summary>
        bool HasLostController { get; }
        
        /// <summary>
        /// Gets if the user is intialized and logged in
        /// </summary>
        bool HasBooted { get; }

        /// <summary>
        /// Gets if any user is signed in or not
        /// </summary>
        bool HasUser { get; }

        /// <summary>
        /// Gets the username of the user or empty if none is logged in.
        /// </summary>
        string UserName { get; }

        /// <summary>
        /// Gets if the user is currently logging in
        /// </summary>
        bool IsLoggingInUser { get; }

        /// <summary>
        /// Gets if a user is required for the user provider to function
        /// </summary>
        bool IsRequestingInput { get; }
        /// <summary>
        /// True while the provider is busy with an asynchronous operation.
        /// </summary>
        bool IsProcessing { get; }
        /// <summary>
        /// SwitchUser should only be called when this is true.
        /// </summary>
        bool SupportsSwitchUser { get; }

        /// <summary>
        /// Boots/starts login of the user
        /// </summary>
        void Boot();

        /// <summary>
        /// Terminates the user provider, should be done at the end of application.
        /// </summary>
        void Terminate();

        /// <summary>
        /// Starts login of a user.
        /// </summary>
        void LoginUser();

        /// <summary>
        /// Starts a switch to another user.
        /// </summary>
        void SwitchUser();
    }
}
