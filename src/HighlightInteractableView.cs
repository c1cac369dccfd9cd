/*
 * Highlights a scene object while its view is selected by brightening the colors of its renderers'
 * materials. The constructor collects each child material that has a _Color property and remembers
 * its starting color. Update eases a brightness factor toward 1.6 while selected or 1.0 otherwise,
 * scales each stored color by it, then runs the attached effects with this view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HighlightInteractableView : InteractableView
{
    /// <summary>
    /// Brightness multiplier reached while selected; colors are scaled by it, not replaced.
    /// </summary>
    private const float adjustColorFactor = 1.6f;
    /// <summary>
    /// Easing rate in Update: each frame closes deltaTime times this much of the gap to the target.
    /// </summary>
    private const float adjustColorFactorPerSecond = 5.0f;

    private readonly GameObject interactableObject;
    private readonly Collider interactableObjectCollider;
    private readonly UniqueList<IInteractableViewEffect> effects = new UniqueList<IInteractableViewEffect>();
    private readonly List<HighlightMaterial> highlightMaterials = new List<HighlightMaterial>();
    private float currentAdjustColorFactor = 1.0f;
    private float targetAdjustColorFactor = 1.0f;

    struct HighlightMaterial
    {
        public Material material;
        public Color defaultColor;
        public Color previousColor;

        public HighlightMaterial(Material material)
        {
            this.material = material;
            this.previousColor = material.color;
            defaultColor = material.color;
        }

        public void AdjustMaterialColor(Color newColor)
        {
            if (newColor != previousColor)
            {
                material.color = newColor;
                previousColor = newColor;
            }
        }
    }

    public HighlightInteractableView(InteractableModel interactableModel, GameObject interactableObject)
        : base(interactableModel)
    {
        if (interactableObject == null)
        {
            throw new ArgumentNullException("interactableObject");
        }

        this.interactableObject = interactableObject;

        // The Collider must be on the object itself. A collider found only on children does not
        // count and leads to the exception below.
        interactableObjectCollider = interactableObject.GetComponent<Collider>();

        if (interactableObjectCollider == null)
        {
            throw new ArgumentException("interactableObject should contain a Collider component");
        }

        // Renderer.materials yields per-renderer material instances, so tinting them leaves shared
        // materials unchanged.
        Renderer[] renderers = interactableObject.GetComponentsInChildren<Renderer>();

        foreach (Renderer renderer in renderers)
        {
            foreach (Material material in renderer.materials)
            {
                // material.color reads _Color, so materials without that property are left out.
                if (material.HasProperty("_Color"))
                {
                    highlightMaterials.Add(new HighlightMaterial(material));
                }
            }
        }
    }

    public override Collider InteractableCollider
    {
        get { return interactableObjectCollider; }
    }

    public override Vector3 Position
    {
        get { return interactableObject.transform.position; }
    }
    public UniqueList<IInteractableViewEffect> Effects { get { return effects; } }

    public override void Update()
    {
        targetAdjustColorFactor = IsSelected ? adjustColorFactor : 1.0f;
        // Example: factor 1.0, selected, deltaTime 0.02 gives 1.0 + 0.6 × 0.02 × 5 = 1.06. The
        // factor approaches 1.6 gradually and eases back toward 1.0 after deselection.
        currentAdjustColorFactor = currentAdjustColorFactor + (targetAdjustColorFactor - currentAdjustColorFactor) * Time.deltaTime * adjustColorFactorPerSecond;

        AdjustMaterialColors(currentAdjustColorFactor);

        for (int i = 0, c = effects.Count; i < c; ++i)
        {
            effects[i].OnUpdate(this);
        }
    }

    private void AdjustMaterialColors(float factor)
    {
        for (int i = 0, c = highlightMaterials.Count; i < c; ++i)
        {
            HighlightMaterial highlightMaterial = highlightMaterials[i];
            // Multiplying a Color by a float scales all four channels, alpha included.
            highlightMaterial.AdjustMaterialColor(highlightMaterial.defaultColor * factor);
        }
    }
}
