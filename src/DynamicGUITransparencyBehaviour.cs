/*
 * Copies a DynamicFloatBehaviour's value into this object's CanvasGroup alpha every frame; Awake
 * throws if no CanvasGroup is attached.
 */
using UnityEngine;

public class DynamicGUITransparencyBehaviour : MonoBehaviour
{
    public DynamicFloatBehaviour transparencyValue;

    CanvasGroup canvasGroup;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        if (canvasGroup == null) {
            throw new System.ArgumentNullException("canvasGroup");
        }
    }

	void Update()
    {
        canvasGroup.alpha = transparencyValue.Value; 
    }
}
