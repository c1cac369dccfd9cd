/*
 * Swaps a material texture property for the current language's texture at Start and puts the
 * previous texture back on destroy.
 */
using UnityEngine;

public class LocalizedMeterialTextureBehaviour : LocalizedTextureBehaviour
{
    [SerializeField]
    private Material _material;
    [SerializeField]
    private string _materialPropertyName = "_MainTex";

    private Texture _originalTexture;



    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        // Saved first so OnDestroy can restore the material as it was found.
        _originalTexture = _material.GetTexture(_materialPropertyName);

        if (_material.HasProperty(_materialPropertyName))
        {
            _material.SetTexture(_materialPropertyName, Texture);
        }
    }

    private void OnDestroy()
    {
        if (_material.HasProperty(_materialPropertyName))
        {
            _material.SetTexture(_materialPropertyName, _originalTexture);
        }
    }
}
