/// <summary>
/// Starts countdown timers.
/// </summary>
public interface ICountdownStarter
{
}
