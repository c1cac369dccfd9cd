// Stand-in for UnityEngine.GUIUtility: rotation of GUI.matrix about a pivot and GUI-to-screen points, real (through GUI.matrix and the open groups).
namespace UnityEngine
{
    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector2 point = GUI.origin + pivotPoint;
            Matrix4x4 rotation = Matrix4x4.TRS(point, Quaternion.Euler(0f, 0f, angle), Vector3.one)
                * Matrix4x4.TRS(-point, Quaternion.identity, Vector3.one);
            GUI.matrix = rotation * GUI.matrix;
        }

        public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return GUI.matrix.MultiplyPoint(GUI.origin + guiPoint); }
    }
}
