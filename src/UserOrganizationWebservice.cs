/*
 * Looks up a user's organization with a GET to the authorized userorganization endpoint, using
 * fixed Basic credentials, and maps the reply onto UserOrganizationResponse. The request exposes
 * the user ID as a public field named uid_raw, unlike UserInformationRequest, which uses a
 * property.
 */
using System.Collections;
using System.Text;

using System;
using UnityEngine;

public class UserOrganizationRequest
{
	public UserOrganizationRequest(int uid)
	{
		this.uid_raw = uid;
	}

	public int uid_raw;
}

// Set up for json to object conversion
public class UserOrganizationResponse : IResponse
{
	public string users_name; // login name
	/// <summary>
	/// The uid comes back as a string even though the request sends an int, so matching a reply to
	/// a request needs a conversion.
	/// </summary>
	public string uid;
	public string Organization;

	public UserOrganizationResponse()
	{
	}
}
	
public class UserOrganizationWebservice : WebService
{
    private string serviceURL;
	
	public UserOrganizationWebservice(string serviceURL)
	{
        this.serviceURL = serviceURL;
	}

    protected override string URL
    { get { return serviceURL + "/unity_authorized/userorganization"; } }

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
        get { return new BasicAccessAuthorizationStrategy("unity_admin", "<password>"); }
	}
	
	protected override HTTPRequestMethods RequestMethod
	{
		get { return HTTPRequestMethods.GET; }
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
