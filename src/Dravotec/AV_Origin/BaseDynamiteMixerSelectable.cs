/*
 * Shared base for the dynamite mixer's selectable parts. The constructor checks the transform and
 * highlight material, finds the Renderer on the same GameObject, and stores its starting material.
 * SetSelected then switches between that material and the highlight. Subclasses supply busy state,
 * correctness, activation and per-frame updates.
 */
using System;

using UnityEngine;

namespace Dravotec.AV_Origin
{
public abstract class BaseDynamiteMixerSelectable : IDynamiteMixerSelectable
{
    protected readonly Transform _transform;
    protected readonly Renderer _bucketRenderer;
    protected readonly Material _bucketDefaultMaterial;
    protected readonly Material _bucketSelectedMaterial;

    public BaseDynamiteMixerSelectable(Transform transform, Material selectedMaterial)
    {
        if (transform == null) throw new ArgumentNullException("transform");
        if (selectedMaterial == null) throw new ArgumentNullException("selectedMaterial");

        _transform = transform;
        _bucketSelectedMaterial = selectedMaterial;

        _bucketRenderer = _transform.gameObject.GetComponent<Renderer>();
        if (_bucketRenderer == null) throw new ArgumentNullException("bucketRenderer");

        // Reading Renderer.material gives this renderer its own material instance, which becomes
        // the unselected look.
        _bucketDefaultMaterial = _bucketRenderer.material;
    }

    public virtual event EventHandler<object, EventArgs> OnBucketActivatedEvent;

    public void SetSelected(bool selected)
    {
        _bucketRenderer.material = selected ? _bucketSelectedMaterial : _bucketDefaultMaterial;
    }

    public abstract bool IsBusy { get; }
    public abstract bool IsCorrect { get; }
    public abstract void Activate();
    public abstract void OnUpdate();
}
}
