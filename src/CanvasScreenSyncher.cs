using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Runs in edit mode as well, so the canvas matches the game view size in the editor.
/// </summary>
[ExecuteInEditMode]
public class CanvasScreenSyncher : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		((RectTransform)gameObject.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
	}
}
