/*
 * Each frame, pressing A toggles the sibling CanvasScaler, and the Canvas scale factor is set from
 * the display height relative to 1080 pixels, with the value logged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Debug
{
    public class CanvasScaleDebugger : MonoBehaviour
    {

        public float referencePixelsPerUnit = 100;

        void LateUpdate()
        {

            CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
            if (Input.GetKeyDown(KeyCode.A))
            {
                canvasScaler.enabled = !canvasScaler.enabled;
            }
            float refScreenHeight = 1080f;
            float screenHeight = Screen.currentResolution.height;
            // For a 2160-pixel-high display the scale is 2.0, and for 720 it is about 0.667.
            float scale = screenHeight / refScreenHeight;
            Debug.LogError("scale " + scale);
            GetComponent<Canvas>().scaleFactor = scale;
            GetComponent<Canvas>().referencePixelsPerUnit = 100;
        }
    }
}
