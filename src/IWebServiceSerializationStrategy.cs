/// <summary>
/// Turns request objects into strings and response strings into objects of a requested type.
/// </summary>
public interface IWebServiceSerializationStrategy
{
	string SerializeRequest(object request);
	T DeserializeResponse<T>(string response);
}
