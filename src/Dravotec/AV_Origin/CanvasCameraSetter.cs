/*
 * Each late update binds the canvas to the main camera, just past its near clip plane, or falls
 * back to screen-space overlay at distance 100 when there is no main camera.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasCameraSetter : MonoBehaviour
	{
		private Canvas _canvas;

		private void Awake()
		{
			_canvas = GetComponent<Canvas>();
		}

		private void LateUpdate()
		{
			_canvas.worldCamera = Camera.main;
			_canvas.renderMode = ((_canvas.worldCamera == null) ? RenderMode.ScreenSpaceOverlay : RenderMode.ScreenSpaceCamera);
			_canvas.planeDistance = ((_canvas.worldCamera == null) ? 100f : (_canvas.worldCamera.nearClipPlane + 0.001f));
		}
	}
}
