/// <summary>
/// Counts the time that passes while it runs.
/// </summary>
public interface IStopWatch
{
}
