using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Used to hide the colliders in the editor.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class DebugColliderHiderBehaviour : MonoBehaviour
    {
        [SerializeField]
        private int[] _layers;

        private Camera _camera;

        private void Awake()
        {
            _camera = GetComponent<Camera>();
        }

        private void Start()
        {
            // Hides the layers once at start; the mask is not restored later.
            EnableCameraLayers(false);
        }

        private void Update()
        {
        }

        /// <summary>
        /// Hide or show the layers specified in the editor.
        /// </summary>
        /// <param name="enabled">Do you want to enabled or disable these layers</param>
        private void EnableCameraLayers(bool enabled)
        {
            int mask = _camera.cullingMask;
            for (int i = 0; i < _layers.Length; i++)
            {
                if (enabled)
                {
                    // Setting a bit makes the camera render that layer.
                    mask |= 1 << (_layers[i] & 0x1F);
                }
                else
                {
                    // Clearing the bit stops the camera rendering that layer.
                    mask &= ~(1 << (_layers[i] & 0x1F));
                }
            }
            _camera.cullingMask = mask;
        }
    }
}
