using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;

/// <summary>
/// Sends the request with HttpWebRequest and waits for the reply; a reply with an error status is
/// handed back like any other, and only a request that gets no reply throws.
/// </summary>
public class HttpWebRequestStrategy : IWebRequestStrategy
{
	public WebServiceResponse HandleRequest(Uri uri, HTTPRequestMethods requestMethod, Hashtable headers, string requestBody, Encoding byteEncoding, int timeoutMs)
	{
		HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
		webRequest.Method = requestMethod.ToString();
		webRequest.Timeout = timeoutMs;

		foreach (DictionaryEntry header in headers)
		{
			string name = (string)header.Key;
			string value = (string)header.Value;
			if (name == "Content-Type")
				webRequest.ContentType = value;
			else if (name == "Accept")
				webRequest.Accept = value;
			else
				webRequest.Headers[name] = value;
		}

		// GET and HEAD requests carry no body.
		if (requestMethod != HTTPRequestMethods.GET && requestMethod != HTTPRequestMethods.HEAD && !string.IsNullOrEmpty(requestBody))
		{
			byte[] body = byteEncoding.GetBytes(requestBody);
			webRequest.ContentLength = body.Length;
			using (Stream stream = webRequest.GetRequestStream())
				stream.Write(body, 0, body.Length);
		}

		HttpWebResponse webResponse;
		try
		{
			webResponse = (HttpWebResponse)webRequest.GetResponse();
		}
		catch (WebException exception) when (exception.Response != null)
		{
			webResponse = (HttpWebResponse)exception.Response;
		}

		using (webResponse)
		using (StreamReader reader = new StreamReader(webResponse.GetResponseStream(), byteEncoding))
			return new WebServiceResponse((int)webResponse.StatusCode, webResponse.StatusDescription, reader.ReadToEnd());
	}
}
