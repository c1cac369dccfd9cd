/// <summary>
/// A text whose value is read when needed, so it may change with the language or the game.
/// </summary>
public interface IString
{
    string Text { get; }
}
