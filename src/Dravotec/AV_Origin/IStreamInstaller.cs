namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for an installer of streaming resource
    /// </summary>
    public interface IStreamInstaller
    {
        /// <summary>
        /// Gets if the package the installer manages is fully installed
        /// </summary>
        bool IsPackageFullyInstalled { get; }

        /// <summary>
        /// Checks if the requested level is installed
        /// </summary>
        /// <param name="levelID">The id of the level to check for</param>
        /// <returns>True if the specified level is installed, false if it isn't</returns>
        bool isLevelInstalled(string levelID);

        /// <summary>
        /// Begins an installation of the requested level
        /// </summary>
        /// <param name="levelID">The id of the level to install</param>
        /// <returns>True if installation has begun, false if it has not been able to</returns>
        bool requestLevelInstall(string levelID);

        /// <summary>
        /// Checks if a given number of chunks are installed
        /// </summary>
        /// <param name="chunkID">The id of the chunk to check for</param>
        /// <returns>True if the specified chunk is installed, false if it isn't</returns>
        bool isChunkInstalled(int chunkID);

        /// <summary>
        /// Begins an installation of the requested chunk
        /// </summary>
        /// <param name="chunkID">The id of the chunk to install</param>
        /// <returns>True if installation has begun, false if it has not been able to</returns>
        bool requestChunkInstall(int chunkID);
    }
}
