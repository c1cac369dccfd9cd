using JsonFx.Json;

/// <summary>
/// Sends requests and reads replies as JSON, with JsonFx.
/// </summary>
public class JsonWebServiceSerializationStrategy : IWebServiceSerializationStrategy
{
	public string SerializeRequest(object request)
	{
		return JsonWriter.Serialize(request);
	}

	public T DeserializeResponse<T>(string response)
	{
		return JsonReader.Deserialize<T>(response);
	}
}
