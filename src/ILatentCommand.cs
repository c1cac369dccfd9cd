/// <summary>
/// A command that runs over several frames: Update is called while it executes, and doneEvent is
/// raised when it has finished.
/// </summary>
public interface ILatentCommand : ICommand
{
    event ContextEventHandler<ILatentCommand> doneEvent;

    bool IsExecuting { get; }

    void Update();

    void Stop();
}
