using UnityEngine;

/// <summary>
/// Returns true if the application runs on a console platform
/// </summary>
public class IsConsoleCondition : ICondition
{
    public bool Passes
    {
        get { return Application.isConsolePlatform; }
    }
}
