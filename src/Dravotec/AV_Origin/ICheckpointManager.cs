namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Keeps the checkpoints of the running level and the data of the last one reached.
    /// </summary>
    public interface ICheckpointManager<T>
    {
    }
}
