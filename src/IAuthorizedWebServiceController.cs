/// <summary>
/// Keeps the authorization that requests to the web service are sent with.
/// </summary>
public interface IAuthorizedWebServiceController
{
}
