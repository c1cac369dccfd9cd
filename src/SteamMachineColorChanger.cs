/*
 * Swaps a renderer between a standard and a highlight material. Start takes the renderer from this
 * object, replacing any inspector value, and applies StandardMat.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SteamMachineColorChanger : MonoBehaviour
{
	[FormerlySerializedAs("renderer")]
	public Renderer myRenderer;
    public Material StandardMat;
    public Material HighlightMat;

    void Start()
    {
        myRenderer = GetComponent<Renderer>();
        myRenderer.material = StandardMat;
    }

    public void SelectedChangeColor()
    {
        myRenderer.material = HighlightMat;
    }

    public void DeselectedChangeColor()
    {
        myRenderer.material = StandardMat;
    }
}
