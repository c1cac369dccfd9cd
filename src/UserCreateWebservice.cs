/*
 * Creates a user by POSTing a JSON body with name, mail, pass and status to the authorized user
 * endpoint, using fixed Basic access credentials. UserCreateRequest is the serialized body,
 * UserCreateResponse receives the returned uid and uri, and UserCreateWebservice supplies the URL,
 * encoding, serializer, credentials, method and headers.
 */
using System.Collections;
using System.Text;

/// <summary>
/// Sent to server as JSON object.
/// </summary>
public class UserCreateRequest
{
    public string name;
    public string mail;
    public string pass;
    /// <summary>
    /// Sent with every create request; it stays 1 unless changed on the instance before sending.
    /// </summary>
    public int status = 1;

    public UserCreateRequest(string username, string email, string password)
    {
        this.name = username;
        this.mail = email;
        this.pass = password;
    }
}

/// <summary>
/// Recieved from server as JSON object.
/// </summary>
public class UserCreateResponse : IResponse
{
	public int uid;
    public string uri;

    public UserCreateResponse()
    {
    }
}

public class UserCreateWebservice : WebService
{
    private string serviceURL;

    public UserCreateWebservice(string serviceURL)
    {
        this.serviceURL = serviceURL;
    }

    /// <summary>
    /// A slash is inserted here, unlike in AuthorizedWebService, so serviceURL should not end with
    /// one or the path gets a double slash.
    /// </summary>
    protected override string URL
    { get { return serviceURL + "/unity_authorized/user"; } }

    protected override Encoding Encoding
    {
        get { return System.Text.Encoding.UTF8; }
    }

    protected override IWebServiceSerializationStrategy SerializationStrategy
    {
        get { return new JsonWebServiceSerializationStrategy(); }
    }

    protected override IWebServiceAuthorizationStrategy AuthorizationStrategy
    {
        // A new strategy with the same fixed credentials is built on every read, independent of
        // any logged-in user's session.
        get { return new BasicAccessAuthorizationStrategy("unity_admin", "<password>"); }
    }

    protected override HTTPRequestMethods RequestMethod
    {
        get { return HTTPRequestMethods.POST; }
    }

    protected override Hashtable Headers
    {
        get
        {
            Hashtable headerHashtable = new Hashtable();
            headerHashtable.Add("Content-Type", "application/json; charset=" + Encoding.WebName);
            headerHashtable.Add("Accept", "application/json, text/javascript, */*");
            headerHashtable.Add("X-Requested-With", "XMLHttpRequest");
            return headerHashtable;
        }
    }
}
