using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generic button implementation for uGUI. This class contains methods to get and set button text
/// and a property to get a reference to the instantiated Unity UI Button.
/// </summary>
[RequireComponent(typeof(Button))]
public class ButtonBehaviour : MonoBehaviour
{
    [SerializeField]
    private Text backgroundText; // the text to set, and the text that makes up the border in a stroked text element

    [SerializeField]
    private Text foregroundText; // the text to set, and the text that makes up the foreground in a stroked text element

    [SerializeField]
    private Button button;

    /// <summary>
    /// Gets the Unity UI button.
    /// </summary>
    /// <value>The uGUI button.</value>
    public Button Button
    {
        get { return this.button; }
    }

    private void Start()
    {
        if(backgroundText == null)
        {
            // The thrown parameter name does not match the field name backgroundText.
            throw new ArgumentNullException("text");
        }

        if(button == null)
        {
            throw new ArgumentNullException("button");
        }
    }

    /// <summary>
    /// Sets the text of the button.
    /// </summary>
    /// <param name="text">The text to set the button to, already decoded from localized id.</param>
    public void SetText(string text)
    {
        // The background text is required; the foreground text is optional and is given the same
        // value when present.
        this.backgroundText.text = text;
        if(this.foregroundText != null)
        {
            this.foregroundText.text = text;
        }
    }

    /// <summary>
    /// Gets the text of the button
    /// </summary>
    /// <returns>The text of the button.</returns>
    public string GetText()
    {
        return this.backgroundText.text;
    }
}
