/// <summary>
/// A command that runs at once; subclasses say what it does in DoExecute.
/// </summary>
public abstract class Command : ICommand
{
    public void Execute()
    {
        DoExecute();
    }

    protected abstract void DoExecute();
}
