using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Depth-first search that includes the start transform itself; the first match in child order
    /// wins, null if none.
    /// </summary>
    public static Transform FindChildRecursive(this Transform value, string name)
    {
        if (value.name == name) {
            return value;
        }

        for (int i = 0; i < value.childCount; i++) {
            Transform found = FindChildRecursive(value.GetChild(i), name);
            if (found != null) {
                return found;
            }
        }

        return null;
    }

    /// <summary>
    /// Destroys all existing children of the transform. Not to be used in edit mode.
    /// </summary>
    /// <param name="transform">Transform.</param>
    public static void DestroyChildren(this Transform transform)
    {
        // Runs from the last child down so index shifts during removal never skip a child.
        for (int i = transform.childCount - 1; i >= 0; i--) {
            GameObject.Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Destroys all existing children of the transform. Safe to be used in edit mode.
    /// </summary>
    /// <param name="transform">Transform.</param>
    public static void DestroyChildrenImmediate(this Transform transform)
    {
        for (int i = transform.childCount - 1; i >= 0; i--) {
            GameObject.DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }
}
