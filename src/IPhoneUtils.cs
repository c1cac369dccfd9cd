using UnityEngine;
using System.Runtime.InteropServices;
 
/// <summary>
/// Helper functions when targeting the iPhone.
/// </summary>
public static class IPhoneUtils
{
#region Plugin Methods
    
    /// <summary>
    /// iPhone native functions should only be called internally through the public methods given below.
    /// This is actually a recommended way to do it: Cocoa guys usually do not want you to call native APIs directly.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _OpenImagePicker(string imageName);
    
    /// <summary>
    /// Declared with __Internal, so these entry points resolve only when linked into the iOS
    /// player; every wrapper below checks the platform before calling one.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _OpenMoviePicker(string movieName);

    [DllImport("__Internal")]
    private static extern void _PlayMovie(string movieName);
    
    [DllImport("__Internal")]
    private static extern void _StopMovie();
    
    [DllImport("__Internal")]
    private static extern int _PollImagePicker();
    
    [DllImport("__Internal")]
    private static extern int _PollMoviePicker();
    
    [DllImport("__Internal")]
    private static extern int _PollMoviePlayer();
    
    [DllImport("__Internal")]
    private static extern void _InitPlugin();

    /// <summary>
    /// Set by InitPlugin on every platform, so the first wrapper call on iOS runs _InitPlugin once
    /// before any other native call.
    /// </summary>
    private static bool pluginEnabled = false;
    #endregion
 
#region Public Methods
    /// <summary>
    /// Opens the native image picker.
    /// </summary>
    /// <param name="imageName">Name of the image to pick.</param>
    public static void OpenImagePicker(string imageName)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			if (!pluginEnabled) {
                InitPlugin();
			}
            _OpenImagePicker(imageName);
        }
    }

    public static void OpenMoviePicker(string movieName)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			if (!pluginEnabled) {
                InitPlugin();
			}
            _OpenMoviePicker(movieName);
        }
    }

    public static void PlayMovie(string movieName)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			if (!pluginEnabled) {
                InitPlugin();
			}
            _PlayMovie(movieName);
        }
    }

    public static void StopMovie()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			if (!pluginEnabled) {
                InitPlugin();
			}
            _StopMovie();
        }
    }
    
    // returns picker status
    public static PickerStatus PollImagePicker()
    {
        // Outside the iOS player this reports FAILED without touching native code, so callers
        // polling in the editor see a finished, failed pick.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (!pluginEnabled) {
                InitPlugin();
            }
            return (PickerStatus)_PollImagePicker();
        }
        else
        {
            return PickerStatus.FAILED;
        }
    }
    
    public static PickerStatus PollMoviePicker()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			if (!pluginEnabled) {
                InitPlugin();
			}
            return (PickerStatus)_PollMoviePicker();
        }
        else
        {
            return PickerStatus.FAILED;
        }
    }
    
    // returns movie player state
    public static int PollMoviePlayer()
    {
        // -1 is returned only off iOS; the native player state values are passed through
        // unchanged.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			if (!pluginEnabled) {
                InitPlugin();
			}
            return _PollMoviePlayer();
        }

        return -1;
    }
    
    /// <summary>
    /// Assumes dataPath ends in "/Data" (5 characters). For "/var/app/X.app/Data" this gives
    /// "/var/app/X.app", then "/var/app", then "/var/app/Documents/".
    /// </summary>
    public static string GetDeviceDocumentPath()
    {
        string path = string.Empty;

        // Get full path to app's root folder by removing the last folder ("/Data")
        path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        // Remove the app's folder from the path
        path = path.Substring(0, path.LastIndexOf('/'));
        // Set path to app's Document folder
        path += "/Documents/";
        return path;
    }

    public static void InitPlugin()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // pluginEnabled is set even when not on iOS, so a later call on another platform never
            // reaches native code either way.
            _InitPlugin();
        }
        pluginEnabled = true;
    }
#endregion
}
