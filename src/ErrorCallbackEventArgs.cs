using System;

/// <summary>
/// The error of a failed web service request: the message, the status (an HTTP status, or the
/// endpoint's own code above 900), the request that was sent and the server's reply, if any came.
/// </summary>
public class ErrorCallbackEventArgs<T> : EventArgs
{
	public ErrorCallbackEventArgs(string errorMessage, int errorStatus, T request, WebServiceResponse response)
	{
		ErrorMessage = errorMessage;
		ErrorStatus = errorStatus;
		Request = request;
		Response = response;
	}

	public string ErrorMessage { get; private set; }

	public int ErrorStatus { get; private set; }

	public T Request { get; private set; }

	public WebServiceResponse Response { get; private set; }
}
