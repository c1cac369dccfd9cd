/// <summary>
/// The raw reply to a web request: its HTTP status and body.
/// </summary>
public class WebServiceResponse
{
	public WebServiceResponse(int statusCode, string statusDescription, string response)
	{
		StatusCode = statusCode;
		StatusDescription = statusDescription;
		Response = response;
	}

	public int StatusCode { get; private set; }

	public string StatusDescription { get; private set; }

	public string Response { get; private set; }
}
