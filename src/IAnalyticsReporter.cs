/// <summary>
/// Reports screens, events, purchases and exceptions to an analytics service.
/// </summary>
public interface IAnalyticsReporter
{
}
