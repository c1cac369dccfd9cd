/// <summary>
/// Handler of an event whose sender is typed.
/// </summary>
public delegate void EventHandler<TSender, TArgs>(TSender sender, TArgs e);
