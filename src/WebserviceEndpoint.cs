/*
 * Sends one typed HTTP request in the background and delivers the outcome on Unity's main thread.
 * SendRequest captures the callbacks and a trimmed stack trace, serializes the request, builds the
 * URI and an optional Authorization header, then queues the network call on the thread pool. The
 * worker writes the status, message, deserialized response and raw text into instance fields, then
 * subscribes HandleUpdateEvent to the main-thread hook, which calls the response or error
 * callback. Because results live in fields, an instance carries one request at a time. Failures
 * before queueing call the error callback directly on the calling thread.
 */
using UnityEngine;
using System.Collections;
using System.Threading;
using System;
using System.Text;

// A strongly typed web service endpoint that encapsulated an HTTP request, serialization methods and authorization methods.
// This class will asynchronously send an HTTP request
public class WebServiceEndpoint<T, U>
{
    // Callback delegates
    private ResponseCallback<T, U> responseCallback;
    private ErrorCallback<T> errorCallback;
    private IMainThreadHook updater;

    //the request object so we can send it back.
    private T request;
    /// <summary>
    /// Written on the worker thread and read by HandleUpdateEvent; it holds default(U) when the
    /// server answered "[true]".
    /// </summary>
    private U response;

    private WebServiceResponse webServiceResponse;

    private string servicePath;
    /// <summary>
    /// Doubles as the success flag: the worker sets it only after a 200 reply has been handled
    /// without error, and it stays null on every failure path.
    /// </summary>
    private string responseText;
    private string errorMessage;
    /// <summary>
    /// Holds the HTTP status of the reply, or 11000 when deserialization threw, or 12000 when the
    /// request itself threw.
    /// </summary>
    private int errorStatus;
    /// <summary>
    /// Captured at send time, because the error is reported later from a main-thread update where
    /// the caller's stack is no longer available.
    /// </summary>
    private string stackTrace;

    public WebServiceEndpoint() 
    { 
       
    }

    /// <summary>
    /// The headers table is changed in place when an Authorization header is added, so the caller's
    /// table gains that entry. timeoutMs and byteEncoding are handed to the request strategy
    /// unchanged.
    /// </summary>
    public void SendRequest(T request, ResponseCallback<T, U> responseCallback, ErrorCallback<T> errorCallback, HTTPRequestMethods requestMethod, Hashtable headers, string URL, IWebServiceSerializationStrategy serializationStrategy, IWebServiceAuthorizationStrategy authorizationStrategy, Encoding byteEncoding, string additionalParameters, IMainThreadHook updater, IWebRequestStrategy webRequestStrategy, int timeoutMs)
    {
        this.responseCallback = responseCallback;
        this.errorCallback = errorCallback;
        this.updater = updater;
        this.request = request;

        // Turn stacktrace into string and trim it a bit to remove some internal methods
        string[] lines = UnityEngine.StackTraceUtility.ExtractStackTrace().Split(new char[] { '\n' });
        string[] importantLines = new string[lines.Length];
        Array.Copy(lines, (lines.Length > 4) ? 4 : 0, importantLines, 0, (lines.Length>4)? lines.Length - 4 : lines.Length);
        stackTrace = String.Join("\n", importantLines);

        // Add some identifiers to the beginning and end, so we can parse what is what.
        stackTrace = "---------------------------------- BEGIN STACKTRACE ----------------------------------\n" + stackTrace;
        stackTrace += "\n----------------------------------- END STACKTRACE -----------------------------------";

        // Serialize object
        string requestBody;
        try
        {
            // A serialization failure reports status 990 synchronously and returns before any URI
            // or network work is done.
            requestBody = serializationStrategy.SerializeRequest(request);
        }
        catch (Exception exception)
        {
            string errorMessage = "Failed to serialize request: " + exception.Message;
            Debug.LogError("[WebserviceEndpoint:SendRequest] " + errorMessage);
            errorCallback(new ErrorCallbackEventArgs<T>(errorMessage, 990, request, null));
            return;
        }

        // Generate URI
        Uri uri;
        try
        {
            // additionalParameters is appended directly to URL, so any "?" or "&" separator must
            // be part of it. An unparsable result reports status 991 synchronously.
            uri = new Uri(URL + additionalParameters);
        }
        catch (Exception exception)
        {
            string errorMessage = "Invalid URL: " + exception.Message;
            Debug.LogError("[WebserviceEndpoint:SendRequest] " + errorMessage);
            errorCallback(new ErrorCallbackEventArgs<T>(errorMessage, 991, request, null));
            return;
        }

        // Kept only for the error log line in HandleUpdateEvent.
        this.servicePath = uri.AbsolutePath;

        // Create authoriztion header if necessary
        if (authorizationStrategy != null)
        {
            string authorizationHeaderString = authorizationStrategy.GenerateAuthorizationHeader(requestMethod, uri);
            // The header is generated from the method and the final URI, so it must be built after
            // the URI. Hashtable.Add throws if the caller's table already has an Authorization
            // key.
            headers.Add("Authorization", authorizationHeaderString);
        }

        // Initialize responseText to null so we know if it hasn't been set when we execute HandleUpdateEvent.
        responseText = null;
        // Send request by queueing a callback that will execute on a worker thread from the .NET ThreadPool
        ThreadPool.QueueUserWorkItem(t =>
        {
            // THREAD ENTRY

            WebServiceResponse webServiceResponse;
            
            try
            {   
                // Runs on a pool thread. Any exception from the strategy, including a timeout it
                // raises, leaves the reply null and records status 12000 with the exception
                // message.
                webServiceResponse = webRequestStrategy.HandleRequest(uri, requestMethod, headers, requestBody, byteEncoding, timeoutMs);
            }
            catch (Exception exception)
            {
                webServiceResponse = null;
                this.errorMessage = "Error when trying to request to the server: " + exception.Message;
                this.errorStatus = 12000;
                Debug.LogError(string.Format("[WebserviceEndpoint:SendRequest] Exception: {0}", exception.Message));
            }


            if (webServiceResponse != null)
            {
                this.webServiceResponse = webServiceResponse;

                // Status and description are recorded for every reply, so a non-200 status reaches
                // the error callback with the server's code and text, because responseText then
                // stays null.
                errorStatus = webServiceResponse.StatusCode;
                errorMessage = webServiceResponse.StatusDescription;

                // Deserialize and callback
                if (webServiceResponse.StatusCode == 200)
                {
                    try
                    {
                        // A body of exactly "[true]" counts as success without deserializing and
                        // leaves response as default(U), which is null for reference types.
                        if (webServiceResponse.Response != "[true]") // empty post condition
                        {
                            response = serializationStrategy.DeserializeResponse<U>(webServiceResponse.Response);
                        }
                        else
                        {
                            response = default(U);
                        }
                        // Set only after deserialization succeeds, so a throwing deserializer
                        // leaves it null and routes the call to the error path with status 11000.
                        responseText = webServiceResponse.Response;
                    }
                    catch (Exception exception)
                    {
                        errorStatus = 11000;
                        errorMessage = "Error when trying to deserialize the response (" + webServiceResponse.Response + "): " + exception;                        
                    }
                }
            }

            // Network diagnostics are logged on every failure path: a thrown request, a non-200
            // status or a deserialization error. The main-thread handler is subscribed only after
            // this, once all result fields have been written.
            if (responseText == null)
            {
                LogNetworkInfo(uri);
            }
           
            // All further execution done on the main unity thread.
            updater.raiseUpdateEvent += HandleUpdateEvent;
        });
    }


    // Execution continues on the main thread
    void HandleUpdateEvent(object sender, EventArgs e)
    {
        // Unsubscribing first keeps the callbacks from running again on later raises of the update
        // event.
        updater.raiseUpdateEvent -= HandleUpdateEvent;

        // Only null selects the error path, so an empty response body still counts as success.
        if (responseText != null)
        {            
            responseCallback(request, response, responseText);
        }
        else
        {
            Debug.LogError("Webservice (" + servicePath + ") error [" + errorStatus + "]: " + errorMessage + "\nWebservice call stacktrace:\n" + stackTrace);
            // webServiceResponse is null here when the request itself threw; otherwise the server
            // reply is passed along so the callback can inspect it.
            errorCallback(new ErrorCallbackEventArgs<T>(errorMessage, errorStatus, request, webServiceResponse));
        }
    }

    /// <summary>
    /// Runs on the worker thread and performs DNS lookups for the target host there, so it can add
    /// noticeable delay before the error reaches the main thread.
    /// </summary>
    private void LogNetworkInfo(Uri uri)
    {
        // Debug Logging
        Debug.Log(string.Format("[WebserviceEndpoint:SendRequest] URI Info:\nHost: {0}\nPort: {1}\nAbsolutePath: {2}\nAbsoluteURI: {3}\nAuthority: {4}\nDNSSafeHost: {5}", uri.Host, uri.Port, uri.AbsolutePath, uri.AbsoluteUri, uri.Authority, uri.DnsSafeHost));
        Debug.Log("[WebserviceEndpoint:SendRequest] Network Interface Info:\n" + GetNetworkInterfaceInfo());
        Debug.Log("[WebserviceEndpoint:SendRequest] Host Addresses Info:\n" + GetHostAddressesInfo(uri.Host));
    }

    #region Networking Helper Functions
    /// <summary>
    /// Lists each adapter's description, DNS flags, suffix and DNS servers. An exception stops the
    /// listing and appends its message instead of propagating, so partial output can be returned.
    /// </summary>
    public static string GetNetworkInterfaceInfo()
    {
        string networkInterfaceInfo = string.Empty;
        try
        {
            System.Net.NetworkInformation.NetworkInterface[] interfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

            foreach (System.Net.NetworkInformation.NetworkInterface adapter in interfaces)
            {
                // Access DNS Info
                System.Net.NetworkInformation.IPInterfaceProperties properties = adapter.GetIPProperties();

                networkInterfaceInfo += string.Format("Adapter: {0}\n", adapter.Description);
                networkInterfaceInfo += string.Format("DNS Enabled: {0}\n", properties.IsDnsEnabled);
                networkInterfaceInfo += string.Format("Dynamic DNS Enabled: {0}\n", properties.IsDynamicDnsEnabled);
                networkInterfaceInfo += string.Format("DNS Suffix: {0}\n", properties.DnsSuffix);

                foreach (System.Net.IPAddress dns in properties.DnsAddresses)
                {
                    networkInterfaceInfo += string.Format("DNS Server: {0}\n", dns);
                }
            }
        }
        catch (Exception exception)
        {
            networkInterfaceInfo += "Unable to retrieve Network Interface Info: " + exception.Message;
        }
        return networkInterfaceInfo;
    }

    /// <summary>
    /// Each of the three lookups has its own try block, so one failure still lets the later ones
    /// add their lines. For example, an unresolvable host yields two failure messages plus the
    /// local host name. Failure messages carry no trailing newline, so the next entry follows on
    /// the same line.
    /// </summary>
    public static string GetHostAddressesInfo(string hostname)
    {
        string hostAddressesInfo = string.Empty;

        // IP addresses for hostname
        try
        {
            System.Net.IPAddress[] addressList = System.Net.Dns.GetHostAddresses(hostname);
            foreach (System.Net.IPAddress address in addressList)
            {
                hostAddressesInfo += string.Format("IP: {0}\n", address);
            }
        }
        catch (Exception exception)
        {
            hostAddressesInfo += "Unable to retrieve IP Address from hostname: " + exception.Message;
        }

        // DNS name of local machine
        try
        {
            string localDNSName = System.Net.Dns.GetHostName();
            hostAddressesInfo += string.Format("HostName: {0}\n", localDNSName);
        }
        catch (Exception exception)
        {
            hostAddressesInfo += "Unable to retrieve DNS Hostname: " + exception.Message;
        }

        // Host Entries for hostname
        try
        {
            System.Net.IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(hostname);
            hostAddressesInfo += string.Format("Entry: {0}\n", hostEntry.HostName);
            foreach (System.Net.IPAddress address in hostEntry.AddressList)
            {
                hostAddressesInfo += string.Format("Address: {0}\n", address);
            }
            foreach (string alias in hostEntry.Aliases)
            {
                hostAddressesInfo += string.Format("Alias: {0}\n", alias);
            }
        }
        catch (Exception exception)
        {
            hostAddressesInfo += "Unable to retrieve Host Entries: " + exception.Message;
        }

        return hostAddressesInfo;
    }
    #endregion
}
