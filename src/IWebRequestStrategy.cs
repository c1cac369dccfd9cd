using System;
using System.Collections;

/// <summary>
/// Implementations should handle the request - no serialization or authorization is required (will be handled by the WebService already)
/// </summary>
public interface IWebRequestStrategy
{
	/// <summary>
	/// Gets an already serialized body and headers that already hold authorization, and returns the
	/// raw response; timeoutMs is in milliseconds.
	/// </summary>
	WebServiceResponse HandleRequest(Uri uri, HTTPRequestMethods requestMethod, Hashtable headers, string requestBody, System.Text.Encoding byteEncoding, int timeoutMs);
}
