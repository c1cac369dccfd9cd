namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Strategy that defines a kind of tile rotation behaviour.
    /// </summary>
    public interface ILabyrinthRotationStrategy
    {
        /// <summary>
        /// Initiates the rotation.
        /// </summary>
        /// <param name="tile">The tile to rotate.</param>
        void Rotate(ILabyrinthTile tile);
    }
}
