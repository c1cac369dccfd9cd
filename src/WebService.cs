using System.Collections;

public abstract class WebService
{
	public enum DisconnectedCause
	{
		DISCONNECT_ERROR               = 0,
		DISCONNECT_CONNECTION_ERROR    = 1,
		DISCONNECT_AUTHORIZATION_ERROR = 2,
		DISCONNECT_AUTHORIZATION_EXPIRED = 3,
		DISCONNECT_AUTHORIZATION_TIMEDOUT = 4,
	}

	/// <summary>
	/// Applied to every request this service sends, with no per-call override: 40000 ms is 40
	/// seconds.
	/// </summary>
	private const int 						timeoutMs 			= 40000; //40 second

	protected abstract string 							URL 						{ get; }
	abstract protected System.Text.Encoding 			Encoding 					{ get; }
	abstract protected IWebServiceSerializationStrategy SerializationStrategy 		{ get; }
	abstract protected IWebServiceAuthorizationStrategy AuthorizationStrategy 		{ get; }
	abstract protected HTTPRequestMethods 				RequestMethod 				{ get; }
	abstract protected Hashtable 						Headers 					{ get; }

	/// <summary>
	/// Convenience overload that sends only the shared headers and no extra parameters.
	/// </summary>
	public void SendRequest<T, U>( T request, ResponseCallback<T, U> responseCallback, ErrorCallback<T> errorCallback, IMainThreadHook updater ) where U : IResponse, new()
	{
		SendRequest<T, U>( request, responseCallback, errorCallback, null, updater );
	}

	public void SendRequest<T, U>(T request, ResponseCallback<T, U> responseCallback, ErrorCallback<T> errorCallback, Hashtable additionalHeaders, IMainThreadHook updater) where U : IResponse, new()
	{
		SendRequest<T, U>(request, responseCallback, errorCallback, additionalHeaders, null, updater);
	}

	public void SendRequest<T, U>(T request, ResponseCallback<T, U> responseCallback, ErrorCallback<T> errorCallback, Hashtable additionalHeaders, string additionalParameters, IMainThreadHook updater) where U : IResponse, new()
	{
		// A new endpoint object is built for each call, so no per-request state is shared between
		// requests to this service.
		new WebServiceEndpoint<T, U>().SendRequest( request, responseCallback, errorCallback, RequestMethod, CreateRequestHeaders( additionalHeaders ), URL, SerializationStrategy, AuthorizationStrategy, Encoding, additionalParameters, updater, new HttpWebRequestStrategy(), timeoutMs );
	}

	/// <summary>
	/// Creates and returns a Hashtable of headers to send with the request. Starts with the default headers
	/// provided by the Headers property in this class. If there are additional headers to add, it will create
	/// a new Hashtable that combines the base headers with the additional ones. This prevents the dictionary
	/// from being modified across multiple requests to this service that provide different additional headers.
	/// </summary>
	private Hashtable CreateRequestHeaders( Hashtable additionalHeaders )
	{
		if( additionalHeaders != null )
		{
			// Copies the shared table before adding keys, so extra headers from one call never
			// stay in Headers for the next.
			Hashtable allHeaders = new Hashtable( Headers );
			// Hashtable.Add throws if a key from additionalHeaders already exists in Headers, so
			// per-call headers cannot override shared ones.
			foreach( string key in additionalHeaders.Keys )
				allHeaders.Add( key, additionalHeaders[ key ] );

			return allHeaders;
		}
		else
		{
			// Without extra headers the shared table itself is passed on, not a copy.
			return Headers;
		}
	}
}
