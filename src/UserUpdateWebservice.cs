/*
 * Updates one user's record with a PUT to the authorized user endpoint, addressed by the uid given
 * at construction, using fixed Basic credentials and JSON bodies. Targeting a different user needs
 * a new instance, since uid is set only in the constructor.
 */
using System.Collections;
using System.Text;

using System;
using UnityEngine;

public class UserUpdateWebservice : WebService
{
    private string serviceURL;
    private int uid;
	
	public UserUpdateWebservice(string serviceURL, int uid)
	{
        this.serviceURL = serviceURL;
        this.uid = uid;
	}

    protected override string URL
    { get { return serviceURL + "/unity_authorized/user/" + uid; } }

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
		get { return HTTPRequestMethods.PUT; }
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
