/*
 * Lists the supported HTTP verbs and a callback that receives the request, the response and the
 * raw response text.
 */
using UnityEngine;

public enum HTTPRequestMethods
{
	GET,
	PUT,
	HEAD,
	POST,
	DELETE
}

public delegate void ResponseCallback<T, U>(T request, U response, string responseText);
