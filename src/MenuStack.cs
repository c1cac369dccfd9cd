/// <summary>
/// The stack of open screens that a screen is processed with, so that it can push or pop other
/// screens itself.
/// </summary>
public class MenuStack
{
}
