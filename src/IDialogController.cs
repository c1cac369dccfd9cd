/// <summary>
/// Shows one dialog at a time.
/// </summary>
public interface IDialogController
{
    bool IsOpen { get; }

    void OpenDialog(DialogInfo dialogInfo);

    void CloseDialog();
}
