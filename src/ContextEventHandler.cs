/// <summary>
/// Handler of an event that passes only its context, usually the object that raised it.
/// </summary>
public delegate void ContextEventHandler<T>(T context);
