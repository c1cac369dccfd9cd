/*
 * Scales a canvas so its UI follows the screen height. It removes any CanvasScaler in Start so
 * that only this script sets the scale factor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec
{
    [RequireComponent(typeof(Canvas))]
    public class StandaloneMatchHeightCanvasScaler : MonoBehaviour 
    {
        private Canvas canvas;
        public float targetHeight = 1080;
        public float referencePixelsPerUnit = 100;

        private Canvas Canvas
        {
            get { return canvas ?? (canvas = GetComponent<Canvas>()); }
        }

        // Use this for initialization
        void Start () 
        {
            var cs = GetComponent<CanvasScaler>();
            
            if (cs != null)
                Destroy(cs);
        }
	
        // Update is called once per frame
        void Update () 
        {
            float height = Screen.height;
            // This is recomputed every frame; a 720-pixel-high screen with targetHeight 1080 gives
            // 0.667.
            var scale = height / targetHeight;
        
            Canvas.scaleFactor = scale;
            Canvas.referencePixelsPerUnit = referencePixelsPerUnit;
        }
    }
}
