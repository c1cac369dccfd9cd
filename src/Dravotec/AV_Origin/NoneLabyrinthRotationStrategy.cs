namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Leaves the tile's gates as they are, silently.
    /// </summary>
    public class NoneLabyrinthRotationStrategy : ILabyrinthRotationStrategy
    {
        public void Rotate(ILabyrinthTile tile)
        {
        }
    }
}
