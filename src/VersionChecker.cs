/*
 * Checks a GameVersion against the version text served at ServerVersionURL. ValidateVersion stores
 * the version and reads the first line of the server response into latestApplicationVersion. It
 * sets IsValidated only when that text parses to the same packed version.
 */
using UnityEngine;
using System;
using System.Net;
using System.IO;

public class VersionChecker : MonoBehaviour
{
    public String ServerVersionURL;
    public string DownloadGameURL;
    bool isValidated;
    GameVersion cachedVersion;
    string latestApplicationVersion;
    public bool IsValidated { get { return isValidated; } }

    void Awake()
    {
    }

    public bool ValidateVersion(GameVersion version)
    {
        // This must be set before the fetch, because the fallback in
        // RetrieveLatestApplicationVersion reads it.
        cachedVersion = version;
        isValidated = false;

        RetrieveLatestApplicationVersion();

        if (!string.IsNullOrEmpty(latestApplicationVersion)) {
            // A server line that is not three dot-separated integers makes EqualToString throw,
            // and the exception leaves ValidateVersion.
            if (version.EqualToString(latestApplicationVersion)) {
                isValidated = true;
            }
        }

        Debug.Log("[VersionChecker::ValidateVersion] Client version: " + cachedVersion.GetVersionString() + ", Latest version: " + latestApplicationVersion);
        return isValidated;
    }

    void RetrieveLatestApplicationVersion()
    {
        var request = (HttpWebRequest)WebRequest.Create(ServerVersionURL);
        try {
            var response = (HttpWebResponse)request.GetResponse();
            var sr = new StreamReader(response.GetResponseStream());
            latestApplicationVersion = sr.ReadLine();
            sr.Close();
        } catch (Exception e) {
            print("[VersionChecker]: error retrieving current version number- " + e.ToString());
            // If the request or the read fails, the client's own version string is used instead,
            // so validation then succeeds.
            latestApplicationVersion = cachedVersion.GetVersionString();
        }
    }
}
