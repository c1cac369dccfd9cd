using System;
using UnityEngine;

/// <summary>
/// Behaviour that sets an attached collider to the same size as attached rectTransform.
/// Supported collider types: BoxCollider, SphereCollider
/// Added to support Unity UI interaction with scrollview.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class ColliderScaleToParent : MonoBehaviour
{
    public Collider attachedCollider;

    private RectTransform rectTransform;
    private Vector2 previousSizeDelta;

    private void Start ()
    {
        rectTransform = GetComponent<RectTransform>();

        if(this.attachedCollider == null)
        {
            throw new ArgumentNullException("No collider attached to this gameobject");
        }

        if(this.rectTransform == null)
        {
            throw new ArgumentNullException("No rectTransform attached to this gameobject");
        }

        // initial size
        SetColliderSize();
    }
	
	private void Update ()
    {
        SetColliderSize();
    }

    private void SetColliderSize()
    {
        // only change if parent has changed in size
        if(rectTransform.sizeDelta != previousSizeDelta)
        {
            Vector2 sizeDelta = rectTransform.sizeDelta;

            // find type and change container
            Type type = ((object)this.attachedCollider).GetType();
            if(type == typeof(BoxCollider))
            {
                ((BoxCollider)(object)this.attachedCollider).size = new Vector3(sizeDelta.x, sizeDelta.y, 0.1f);
            }
            else if(type == typeof(SphereCollider))
            {
            ((SphereCollider)(object)this.attachedCollider).radius = sizeDelta.x * 0.5f;
            }
            else
            {
                throw new NotImplementedException("Not implemented for collider of type: " + type);
            }

            // Stored only after the resize succeeds, so an unsupported collider throws again on
            // every Update.
            previousSizeDelta = sizeDelta;
        }
    }
}
