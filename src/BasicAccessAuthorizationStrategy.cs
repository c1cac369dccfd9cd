using System;
using System.Text;

/// <summary>
/// HTTP basic access authorization: the user name and password, base64 encoded, on every request.
/// </summary>
public class BasicAccessAuthorizationStrategy : IWebServiceAuthorizationStrategy
{
	private readonly string user;
	private readonly string password;

	public BasicAccessAuthorizationStrategy(string user, string password)
	{
		this.user = user;
		this.password = password;
	}

	public string GenerateAuthorizationHeader(HTTPRequestMethods requestMethod, Uri uri)
	{
		return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
	}
}
