/// <summary>
/// Told when the web service refused a request's authorization, and why.
/// </summary>
public interface IAuthorizationFailedHandler
{
}
