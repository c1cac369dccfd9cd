/*
 * Keeps the sortingOrder of this object's MeshRenderer equal to DrawOrder. When ApplyToChildren is
 * set, it does this for every MeshRenderer found by GetComponentsInChildren, the object's own
 * renderer included. OnEnable applies the order at once and registers a callback with UpdateAction
 * that reapplies it on each UpdateAction.Update. OnDisable and OnDestroy clear updateEnabled, so
 * the callback stops applying and returns false.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RendererDrawOrderBehaviour : MonoBehaviour
{
    [SerializeField]
    private int DrawOrder;

    public int RendererDrawOrder {
        get { return DrawOrder; }
        set { DrawOrder = value; }
    }

    [SerializeField]
    private bool ApplyToChildren;

    public bool ApplyDrawOrderToChildren {
        get { return ApplyToChildren; }
        set { ApplyToChildren = value; }
    }

    private bool updateEnabled;

    private MeshRenderer thisRenderer;
    private MeshRenderer Renderer {
        get {
            return (thisRenderer != null) ? thisRenderer : (thisRenderer = GetComponent<MeshRenderer>());
        }
    }

    private MeshRenderer[] childrenRenderers;
    private MeshRenderer[] ChildrenRenderers {
        get {
            // The array is filled on first use and kept, so children added later are not picked up
            // by later updates.
            return (childrenRenderers != null) ? childrenRenderers : (childrenRenderers = GetComponentsInChildren<MeshRenderer>());
        }
    }

    void OnEnable()
    {
        updateEnabled = true;

        UpdateAction.AddAction(() => {
            if (updateEnabled) {
                UpdateDrawOrder();
            }

            // Returning false makes UpdateAction remove this callback from its list.
            return updateEnabled && gameObject != null;
        });
        UpdateDrawOrder();
    }

    void OnDisable()
    {
        updateEnabled = false;
    }

    void OnDestroy()
    {
        updateEnabled = false;
    }

    void UpdateDrawOrder()
    {
        if (gameObject == null) {
            return;
        }

        if (ApplyToChildren)
        {
            for (int i = 0; i < ChildrenRenderers.Length; ++i)
            {
                ChildrenRenderers[i].sortingOrder = DrawOrder;
            }
        }
        else if (Renderer != null)
        {
            Renderer.sortingOrder = DrawOrder;
        }
    }
}
