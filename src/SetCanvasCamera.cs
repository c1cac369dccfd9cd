using UnityEngine;
using UnityEngine.UI;

public class SetCanvasCamera : MonoBehaviour {

	public Canvas canvas;
	public CameraBehaviour cameraBehaviour;
	
	// Update is called once per frame
	private void Update () {
		// Reassigned every frame so the canvas follows whatever camera the camera behaviour
		// currently exposes.
		this.canvas.worldCamera = this.cameraBehaviour.Camera.BaseTransform.GetComponent<Camera>();
	}
}
