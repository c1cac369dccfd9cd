/// <summary>
/// Receives web service errors along with the WebService.DisconnectedCause describing them.
/// </summary>
public interface IWebServiceErrorHandler
{
	void OnWebServiceError( WebService.DisconnectedCause cause );
}
