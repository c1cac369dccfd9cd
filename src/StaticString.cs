/// <summary>
/// Plain, settable text; Empty builds a fresh instance on each access.
/// </summary>
public class StaticString : IString
{
    public StaticString(string text)
    {
        Text = text;
    }

    public string Text { get; set; }

    public static StaticString Empty { get { return new StaticString(string.Empty); } }
}
