/// <summary>
/// Gets what went wrong with a web service request.
/// </summary>
public delegate void ErrorCallback<T>(ErrorCallbackEventArgs<T> e);
