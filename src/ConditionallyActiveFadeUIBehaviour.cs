using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Smoothly fades UI elements based on the condition(s) specified
/// </summary>
public class ConditionallyActiveFadeUIBehaviour : MonoBehaviour
{
	public Condition[] conditions;
	public Graphic[] uiElements;

	public float fadeTime = 1.0f;

	private bool prevPasses = false;

	/// <summary>
	/// True for an empty array; stops at the first failing condition.
	/// </summary>
	public bool Passes
	{
		get
		{
			for (int i = 0; i < conditions.Length; i++)
			{
				if (conditions [i].Passes == false)
					return false;
			}

			return true;
		}
	}

	public void Awake()
	{
		//initialize fade to match condition
		for (int i = 0; i < uiElements.Length; i++)
		{
			// Alpha 0 with duration 0 hides failing elements at once instead of fading them out at
			// load.
			if (Passes == false)
				uiElements [i].CrossFadeAlpha (0, 0, false); //set values immediately
		}

		prevPasses = Passes;
	}

	private void Update()
	{
		//check if condition changes since last update and start a fade if so
		if (prevPasses != Passes)
		{
			for (int i = 0; i < uiElements.Length; i++)
			{
				// CrossFadeAlpha alters the rendered alpha, not the Graphic colour, so colour
				// alpha still caps what a fade to 1 shows.
				uiElements [i].CrossFadeAlpha (Passes ? 1 : 0, fadeTime, false); 
			}
				
			prevPasses = Passes;
		}
	}
}
