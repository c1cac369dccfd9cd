/*
 * Describes a JSON web service call to a configurable path under the "unity_authorized/" prefix,
 * where the caller picks the HTTP method, the authorization strategy and optional query arguments.
 * The constructor stores the base URL, location, method, strategy and argument dictionary. The
 * overridden properties return these values, and the URL is rebuilt from the current Arguments
 * contents on every read. SendRequest forwards a typed request and its two callbacks to the
 * inherited generic SendRequest, passing the MainThreadHookBehaviour singleton as the main-thread
 * hook.
 */
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System;

/// <summary>
/// T is the request type and U the response type; U must implement IResponse and have a public
/// parameterless constructor.
/// </summary>
public class AuthorizedWebService<T, U> : WebService where U : IResponse, new()
{
    private string webServiceURL;
    private IWebServiceAuthorizationStrategy authorizationStrategy;
    private Dictionary<string, string> arguments = new Dictionary<string, string>();

    public AuthorizedWebService(string webServiceURL, string serviceLocation, HTTPRequestMethods httpRequestMethod, IWebServiceAuthorizationStrategy authorizationStrategy, Dictionary<string, string> arguments)
    {
        // Only the base URL is checked, and an empty string is rejected like null;
        // serviceLocation, the strategy and the arguments are stored as given.
        if (string.IsNullOrEmpty(webServiceURL))
        { throw new ArgumentNullException("webServiceURL"); }

        this.webServiceURL = webServiceURL;
        this.ServiceLocation = serviceLocation;
        this.HTTPRequestMethod = httpRequestMethod;
        this.authorizationStrategy = authorizationStrategy;
        // The dictionary is kept by reference, so entries added later through Arguments or the
        // caller's own reference show up in later URL reads.
        this.arguments = arguments;
    }

    public AuthorizedWebService(string webServiceURL, string serviceLocation, HTTPRequestMethods httpRequestMethod, IWebServiceAuthorizationStrategy authorizationStrategy)
        : this(webServiceURL, serviceLocation, httpRequestMethod, authorizationStrategy, new Dictionary<string,string>())
    { }

    public string ServiceLocation
    {
        get;
        private set;
    }

    public HTTPRequestMethods HTTPRequestMethod
    {
        get;
        private set;
    }

    public Dictionary<string, string> Arguments
    {
        get { return arguments; }
    }

    protected override string URL
    {
        get
        {
            string url = webServiceURL + "unity_authorized/" + ServiceLocation;
            bool firstArgAdded = false;
            foreach (KeyValuePair<string, string> arg in arguments)
            {
                if (!firstArgAdded)
                {
                    url += "?" + arg.Key + "=" + arg.Value;
                    firstArgAdded = true;
                }
                else
                {
                    url += "&" + arg.Key + "=" + arg.Value;
                }
            }
            return url;
        }
    }

    protected override System.Text.Encoding Encoding
    {
        get { return System.Text.Encoding.UTF8; }
    }

    protected override IWebServiceSerializationStrategy SerializationStrategy
    {
        get { return new JsonWebServiceSerializationStrategy(); }
    }

    protected override IWebServiceAuthorizationStrategy AuthorizationStrategy
    {
        get { return authorizationStrategy; }
    }

    protected override HTTPRequestMethods RequestMethod
    {
        get { return HTTPRequestMethod; }
    }

    protected override Hashtable Headers
    {
        get
        {
            Hashtable headerHashtable = new Hashtable();
            // The charset follows Encoding, so with UTF-8 this reads "application/json;
            // charset=utf-8"; a new table is built on every read.
            headerHashtable.Add("Content-Type", "application/json; charset=" + Encoding.WebName);
            headerHashtable.Add("Accept", "application/json, text/javascript, */*");
            headerHashtable.Add("X-Requested-With", "XMLHttpRequest");
            return headerHashtable;
        }
    }

    //helper function to send a request.
    public void SendRequest(T request, ResponseCallback<T, U> responseCallback, ErrorCallback<T> errorCallback)
    {
        this.SendRequest<T, U>(request, responseCallback, errorCallback, MainThreadHookBehaviour.Instance);
    }
}
