// Stand-in for UnityEngine.Camera: plain settings; Camera.main as Unity finds it, and real perspective projection from the transform, fieldOfView and the screen size.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                {
                    Camera camera = (Camera)o;
                    if (camera.enabled && camera.gameObject.tag == "MainCamera") return camera;
                }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        /// <summary>
        /// The aspect is always the target's width over its height in this stub, whereas Unity's
        /// aspect can also be set and then keeps the set value.
        /// </summary>
        public float aspect { get { return (float)TargetWidth() / TargetHeight(); } }

        public float orthographicSize { get; set; } = 5f;

        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public DepthTextureMode depthTextureMode { get; set; } = DepthTextureMode.None;

        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;

        public bool useOcclusionCulling { get; set; } = true;

        public RenderTexture targetTexture { get; set; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)TargetWidth() / TargetHeight();
            return new Vector3(
                0.5f + 0.5f * local.x / (local.z * tanHalf * aspect),
                0.5f + 0.5f * local.y / (local.z * tanHalf),
                local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * TargetWidth(), viewport.y * TargetHeight(), viewport.z);
        }

        int TargetWidth() { return targetTexture != null ? targetTexture.width : Screen.width; }

        int TargetHeight() { return targetTexture != null ? targetTexture.height : Screen.height; }
    }
}
