/*
 * Logs a user in by POSTing username and password as JSON to the unauthorized login endpoint, with
 * no Authorization header because the strategy is null. The reply fills UserLoginResponse with a
 * session ID, a session name and a nested user object whose roles map ID strings to names.
 * DrupalUserEntityReferenceObject and DrupalUserEntityReference model an entity reference as a
 * one-element und array holding a target_id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Sent to server as JSON object.
/// </summary>
public class UserLoginRequest
{
    public string username;
    public string password;

    public UserLoginRequest(string username, string password)
    {
        this.username = username;
        this.password = password;
    }
}

/// <summary>
/// Recieved from server as JSON object.
/// </summary>
public class UserLoginResponse : IResponse
{
    // The name of the session (this is something internal to Drupal: http://lists.drupal.org/pipermail/development/2006-March/018954.html)
    // Drupal.user object.
    public string sessid;
    /// <summary>
    /// These are the session fields; a SessionAuthenticationInfo built from them is only IsValid if
    /// both sessid and session_name are non-empty and the user ID is non-negative.
    /// </summary>
    public string session_name;
    public DrupalUser user;

    public UserLoginResponse()
    {
    }
}

public class DrupalUser
{
    /// <summary>
    /// Numeric here, while most other user fields, including timestamps such as created and login,
    /// are kept as strings.
    /// </summary>
    public int uid;
    public string name;
    public string mail;
    public string theme;
    public string signature;
    public string signature_format;
    public string created;
    public string access;
    public string login;
    public string status;
    public string timezone;
    public string language;
    public object picture;
    public string init;
    public object data;

    // Dictionary of user roles (numeric ID, string name)
    public Dictionary<string, string> roles;

    public DrupalUser()
    {
    }
}

/// <summary>
/// References an entity by using an object in the 'und' (languages/undefined?) array with a target_id property
/// </summary>
public class DrupalUserEntityReferenceObject
{
    public DrupalUserEntityReference[] und;

    public DrupalUserEntityReferenceObject()
    {
        
    }

    /// <summary>
    /// Builds the single-element form of the reference, so 7 becomes an und array holding one
    /// object with target_id 7. The parameterless constructor leaves und null instead.
    /// </summary>
    public DrupalUserEntityReferenceObject(int target_id)
    {
        DrupalUserEntityReference ref_data = new DrupalUserEntityReference();
        ref_data.target_id = target_id;

        this.und = new DrupalUserEntityReference[1] { ref_data };
    }
}

public class DrupalUserEntityReference
{
    public int target_id;

    public DrupalUserEntityReference()
    {
        
    }
}

public class UserLoginWebService : WebService
{
    private string serviceURL;

    public UserLoginWebService(string serviceURL)
    {
        this.serviceURL = serviceURL;
    }

    protected override string URL
    { get { return serviceURL + "/unity_unauthorized/user/login"; } }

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
        // A null strategy means WebServiceEndpoint.SendRequest adds no Authorization header.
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
}
