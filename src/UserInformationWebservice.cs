/*
 * Fetches a user's profile with a GET to the authorized userinformation endpoint, using fixed
 * Basic credentials, and maps the JSON reply onto UserInformationResponse. The response can turn
 * its base64 avatar string into a Unity texture. UserInformationRequest carries only the user ID,
 * in a property with a private setter.
 */
using System.Collections;
using System.Text;

using System;
using UnityEngine;

public class UserInformationRequest
{
	public UserInformationRequest(int uid)
	{
		this.UID = uid;
	}

	public int UID
	{
		get;
		private set;
	}
}

/// <summary>
/// The date sits inside an object with a single value field, so the birth date in the JSON reply
/// has to be an object with a value member rather than a bare string.
/// </summary>
public class UserInformationDate
{
	public DateTime value;

    public UserInformationDate()
    {
    }
}

// Set up for json to object conversion
public class UserInformationResponse : IResponse
{
	public string users_name; // login name
    public string PlayerName; // users\u2019 name

	public string Gender;

	public string Function;

	public string Avatar;
    public string AvatarKeyName;

	public UserInformationDate BirthDate;

    public UserInformationResponse()
    {
    }

    // Converts a base64 string to a Unity Texture2D
    public Texture2D GetAvatar()
    {
        // Stays null and is returned as null when the reply held no avatar data.
        Texture2D decodedTexture = null;

        if (Avatar != null)
        {
            // The 2x2 size is only a starting point, because LoadImage replaces it with the
            // decoded image's dimensions. FromBase64String throws on malformed base64 before
            // LoadImage is reached.
            decodedTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false); // this should get resized either way
            decodedTexture.LoadImage(System.Convert.FromBase64String(Avatar));
        }

        return decodedTexture;
    }
}

public class UserInformationWebservice : WebService
{
    private string serviceURL;
	
	public UserInformationWebservice(string serviceURL)
	{
        this.serviceURL = serviceURL;
	}

    /// <summary>
    /// Unlike the other endpoints in this set, the user ID is not part of this path.
    /// </summary>
    protected override string URL
    { get { return serviceURL + "/unity_authorized/userinformation"; } }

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
