/*
 * Every frame, sets the alpha of this object's MeshRenderer materials that have a _Color property
 * to a DynamicFloatBehaviour's value, keeping each material's RGB.
 */
using UnityEngine;
using System;

public class DynamicTransparencyBehaviour : MonoBehaviour 
{
    public DynamicFloatBehaviour transparencyValue;

    Material[] materials;

	void Start ()
    {
        if (transparencyValue == null) {
            throw new ArgumentNullException("transparencyValue");
        }

        // Materials without _Color are filtered out once here, so Update can call GetColor on
        // every remaining entry.
        materials = Array.FindAll(GetComponent<MeshRenderer>().materials, m => m.HasProperty("_Color"));
    }
	
	void Update ()
    {
        for (int i = 0; i < materials.Length; ++i) {
            var material = materials[i];
            Color color = material.GetColor("_Color");
            material.SetColor("_Color", new Color(color.r, color.g, color.b, transparencyValue.Value));
        }
    }
}
