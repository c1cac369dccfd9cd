/*
 * Serves a latest-version string from a local server and validates a game version of 1.2.0 against
 * it.
 */
using System;
using StandIn;
using Xunit;

/// <summary>The blocking version check validates the game's version against the latest one the version server publishes.</summary>
public class VersionCheckTests : TestScene, IDisposable
{
    readonly VersionServer server;
    readonly int port;

    public VersionCheckTests()
    {
        port = FreePort();
        // The initial latest version equals the game version, so the first check passes.
        server = new VersionServer(port, "1.2.0");
    }

    [Fact]
    public void OnlyTheLatestVersionIsValidated()
    {
        GameVersion version = Place<GameVersion>("GameVersion", v => { v.majorVersion = 1; v.minorVersion = 2; v.buildVersion = 0; });
        VersionChecker checker = Place<VersionChecker>("VersionChecker", c => c.ServerVersionURL = "http://127.0.0.1:" + port + "/latest_version.txt");

        Assert.True(checker.ValidateVersion(version));
        Assert.True(checker.IsValidated);

        // Once a newer version is published, the same check fails and IsValidated follows that
        // result.
        server.LatestVersion = "1.3.0";
        Assert.False(checker.ValidateVersion(version));
        Assert.False(checker.IsValidated);
    }

    /// <summary>
    /// Stops the server, then runs the base cleanup.
    /// </summary>
    public new void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }
}
