using UnityEngine;

/// <summary>
/// Helper class for working with Unity layermasks
/// </summary>
public static class LayerHelper
{
    /// <summary>
    /// LayerMask that matches with everything
    /// </summary>
    public static LayerMask LayerMaskAll = -1;

    /// <summary>
    /// Returns a LayerMask filter that can be used in Physics functions
    /// </summary>
    /// <param name="layerNames">Array of layer names as specified in the Tag Manager in Unity</param>
    /// <returns>LayerMask for given layer names</returns>
    public static LayerMask GetLayerMask(params string[] layerNames)
    {
        // An unknown name makes NameToLayer return -1, and 1 << -1 sets bit 31 rather than
        // skipping the name.
        int layerMask = 0;
        foreach (string layerName in layerNames)
        {
            layerMask |= (1 << LayerMask.NameToLayer(layerName));
        }

        return layerMask;
    }

    /// <summary>
    /// Returns a LayerMask filter that can be used in Physics functions
    /// </summary>
    /// <param name="excludeLayerNames">Array of layer names as specified in the Tag Manager in Unity</param>
    /// <returns>LayerMask for given layer names</returns>
    public static LayerMask GetExcludeLayerMask(params string[] excludeLayerNames)
    {
        int layerMask = 0;
        foreach (string layerName in excludeLayerNames)
        {
            layerMask |= (1 << LayerMask.NameToLayer(layerName));
        }

        // Inverting the combined bits gives a mask of every layer except the named ones.
        return ~layerMask;
    }

    /// <summary>
    /// Set a game object on a new layer, has option to recursively search
    /// all children with the same parent and change entire structure
    /// </summary>
    /// <param name="go">GameObject to change layers</param>
    /// <param name="layerName">Name of layer to change objects to</param>
    /// <param name="recursive"> Whether or not to be recusrive</param>
    public static void SetGameObjectLayer(GameObject go, string layerName, bool recursive)
    {
        // get layer number from string name
        LayerMask layer = LayerMask.NameToLayer(layerName);

        if (recursive)
        {
            // search all children 
            SetLayerRecursively(go, layer);
        }
        else
        {
            // simply change the gameobject
            go.layer = layer;
        }
    }

    /// <summary>
    /// Static function to change LayerMask
    /// </summary>
    /// <param name="mask">The LayerMask</param>
    /// <param name="layerName">The name of the layer</param>
    /// <returns></returns>
    public static LayerMask EnableLayerOnMask(LayerMask mask, string layerName)
    {
        // LayerMask is a struct passed by value, so the caller's mask is left unchanged and only
        // the returned value carries the change.
        return mask |= (1 << LayerMask.NameToLayer(layerName));
    }

    /// <summary>
    /// Static function to disable a layer on a LayerMask
    /// </summary>
    /// <param name="mask">The LayerMask</param>
    /// <param name="layerName">The name of the Layer</param>
    /// <returns></returns>
    public static LayerMask DisableLayerOnMask(LayerMask mask, string layerName)
    {
        return mask &= ~(1 << LayerMask.NameToLayer(layerName));
    }

    /// <summary>
    /// Recursively change game object layers of parent and all children.
    /// </summary>
    /// <param name="gameObject">GameObject parent to search from</param>
    /// <param name="layer">Layer number (int) </param>
    private static void SetLayerRecursively(GameObject gameObject, LayerMask layer)
    {
        // Sets the parent before its children, visiting the whole hierarchy depth first.
        gameObject.layer = layer;

        // loops throo all the children objects (if any) 
        // and changes layer of each child recursively
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            SetLayerRecursively(gameObject.transform.GetChild(i).gameObject, layer);
        }
    }
}
