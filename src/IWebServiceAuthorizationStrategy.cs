/*
 * Builds an authorization header string from a request's HTTP method and target URI.
 */
using System;

public interface IWebServiceAuthorizationStrategy
{
	string GenerateAuthorizationHeader(HTTPRequestMethods requestMethod, Uri uri);
}
