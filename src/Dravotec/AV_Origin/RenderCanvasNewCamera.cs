/*
 * Gives a canvas its own camera so that it renders in ScreenSpaceCamera mode. Start creates a
 * "CanvasCamera" object and points the canvas at it. When _parentAdamCamera is set, it reparents
 * that object to the gameplay third-person camera once gameplay starts. LateUpdate then copies
 * that camera's field of view, and OnDestroy removes the created object.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	[RequireComponent(typeof(Canvas))]
	public class RenderCanvasNewCamera : MonoBehaviour
	{
		[SerializeField]
		private int _depthOffset = 10;

		[SerializeField]
		private bool _parentAdamCamera;
        [SerializeField]
        private LayerMask _cameraCullingMask;

        private Canvas _canvas;
		private Camera _camera;
		private GameObject _canvasCameraGO;
		private Camera _mainCamera;

		private void Start()
		{
			_canvas = GetComponent<Canvas>();
			_canvasCameraGO = new GameObject("CanvasCamera");
			// The camera object is parented to the canvas's parent rather than to this object, so
			// it would not be destroyed along with this object. OnDestroy removes it explicitly.
			_canvasCameraGO.transform.SetParent(_canvas.transform.parent);
			_canvasCameraGO.transform.localPosition = new Vector3(0f, -10000f, 0f);
			_camera = _canvasCameraGO.AddComponent<Camera>();
            _camera.cullingMask = _cameraCullingMask;
            // Only depth is cleared, so the colour drawn by lower-depth cameras stays and the
            // canvas is drawn over it.
            _camera.clearFlags = CameraClearFlags.Depth;
			_camera.renderingPath = RenderingPath.Forward;
			// Dividing the sorting order by int.MaxValue gives a fraction, which is added to the
			// configured offset.
			_camera.depth = _depthOffset + _canvas.sortingOrder / 2147483647f;
			_camera.useOcclusionCulling = false;
			_canvas.worldCamera = _camera;
			_canvas.renderMode = (_canvas.worldCamera == null ? RenderMode.ScreenSpaceOverlay : RenderMode.ScreenSpaceCamera);
			_canvas.pixelPerfect = false;

			if (_parentAdamCamera)
			{
				GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
				{
					_mainCamera = gameState.ThirdPersonCamera.Camera;
					_canvasCameraGO.transform.SetParent(_mainCamera.transform);
					_canvasCameraGO.transform.localPosition = Vector3.zero;
					_canvasCameraGO.transform.localRotation = Quaternion.identity;
				});
			}
		}

		private void OnDestroy()
		{
			if (_canvasCameraGO != null)
			{
				Destroy(_canvasCameraGO);
			}
		}

		private void LateUpdate()
		{
			// This field stays null until the gameplay-started callback has run, so until then the
			// field of view is left as it was created.
			if (_mainCamera != null)
			{
				_camera.fieldOfView = _mainCamera.fieldOfView;
			}
		}
	}
}
