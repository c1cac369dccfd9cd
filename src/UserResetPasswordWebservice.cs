/*
 * Requests a password reset for one user with an unauthenticated POST to a path that embeds the
 * user. SetUser must be called before the request is sent, because the URL reads the user field
 * each time it is built.
 */
using System.Collections;
using System.Text;

public class UserResetPasswordWebservice : WebService
{
    private string serviceURL;
    private string user;

    public UserResetPasswordWebservice(string serviceURL)
    {
        this.serviceURL = serviceURL;
    }

    protected override string URL
    { get { return serviceURL + "/unity_unauthorized/user/" + user + "/passwordreset"; } }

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
        get { return null; }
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

    public void SetUser(string user)
    {
        this.user = user;
    }
}
