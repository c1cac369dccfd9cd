/// <summary>
/// Marks a class that a web service's reply is read into.
/// </summary>
public interface IResponse
{
}
