using System;

/// <summary>
/// Controller for console functionalities
/// </summary>
public class ConsoleController
{
    private ConsoleModel consoleModel = new ConsoleModel();

    public ConsoleController(ConsoleView consoleView)
    {
        if (consoleView == null)
            throw new ArgumentNullException("consoleView");

        // The view is handed the model; the controller keeps no reference to the view.
        consoleView.ConsoleModel = consoleModel;   
    }

    /// <summary>
    /// Receives a message and adds it to the model for the view to react.
    /// </summary>
    /// <param name="message">Message for Console log.</param>
    public void OnMessageReceived(IString message)
    {
        // Uses an empty tag, so messages from here report HasTag false.
        consoleModel.AddMessage(new ConsoleMessage(message, DateTime.Now, string.Empty));
    }

    public void ClearMessages()
    {
        consoleModel.ClearMessages();
    }
}
