/*
 * Stores a major, minor and build number set on the component, writes them as dotted text and
 * packs them into one integer. EqualToString parses a major.minor.build string and compares it
 * with the stored version through the same packing.
 */
using UnityEngine;
using System;
using System.Text;

public class GameVersion : MonoBehaviour
{
    //tweak these if we need more versions
    const char splitCharacter = '.';
    const int majorUpperBound = 1000;
    const int minorUpperBound = 1000;
    const int buildUpperBound = 10000;

    public int majorVersion = 0;
    public int minorVersion = 0;
    public int buildVersion = 0;

		void Start()
		{
		}

    /// <summary>
    /// Throws FormatException unless the string splits on '.' into exactly three parts that each
    /// parse as an int; only then are the packed values compared.
    /// </summary>
    public bool EqualToString(string gameVersionString)
    {
        string[] foundVersionNumbers = gameVersionString.Split(splitCharacter);
        if (foundVersionNumbers.Length != 3) {
            throw new FormatException("[GameVersion::Gameversion] given string is not in the format Major.Minor.Build (ex: 1.0.13)");
        }

        int newMajor = 0;
        int newMinor = 0;
        int newBuild = 0;
        if (!int.TryParse(foundVersionNumbers[0], out newMajor)) {
            throw new FormatException("[GameVersion::Gameversion] there is no major version in the given string.");
        }

        if (!int.TryParse(foundVersionNumbers[1], out newMinor)) {
            throw new FormatException("[GameVersion::Gameversion] there is no minor version in the given string.");
        }

        if (!int.TryParse(foundVersionNumbers[2], out newBuild)) {
            throw new FormatException("[GameVersion::Gameversion] there is no build version in the given string.");
        }

        int currentVersionInt = GetVersionInt();
        int gameVersionTryingToVerify = VersionToInt(newMajor, newMinor, newBuild);

        if (gameVersionTryingToVerify == currentVersionInt) {
            return true;
        }

        return false;
    }

    public string GetVersionString()
    {
		System.Text.StringBuilder sb = new System.Text.StringBuilder(5);
        sb.Append(majorVersion);
        sb.Append(splitCharacter);
        sb.Append(minorVersion);
        sb.Append(splitCharacter);
        sb.Append(buildVersion);

        return sb.ToString();
    }

    public int GetVersionInt()
    {
        // Major is weighted by minorUpperBound * buildUpperBound and minor by buildUpperBound, so
        // 1.2.13 gives 1*10000000 + 2*10000 + 13 = 10020013; packing keeps versions distinct only
        // while minor stays below 1000 and build below 10000.
        return majorVersion * minorUpperBound * buildUpperBound +
               minorVersion * buildUpperBound +
               buildVersion;
    }

    int VersionToInt(int major, int minor, int build)
    {
        return major * minorUpperBound * buildUpperBound +
               minor * buildUpperBound +
               build;
    }
}
