/*
 * Text resource whose Text comes from the current strategy; with none current, reading it throws
 * NullReferenceException.
 */
using UnityEngine;

public class TextResource : Resource
{
    public TextResource(string fileNameWithExtension, IResourceLoadStrategy[] loadStrategies) : base(fileNameWithExtension, loadStrategies, typeof(TextAsset))
    {
    }

    public string Text
    {
        get { return CurrentLoadStrategy.Text; }
    }
}
