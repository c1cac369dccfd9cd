/// <summary>
/// A screen shown while a level or a checkpoint loads.
/// </summary>
public interface ILoadingView
{
    bool IsOpen { get; }

    void Open();

    void Close();

    void SetPercentage(int percentage);
}
