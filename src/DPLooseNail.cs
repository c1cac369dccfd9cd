/*
 * Shows or hides one nail by toggling its renderer; Start replaces any inspector-assigned renderer
 * with the one on this object.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DPLooseNail : MonoBehaviour
{
	[FormerlySerializedAs("renderer")] public Renderer myRenderer;

    // Start is called before the first frame update
    void Start()
    {
        myRenderer = GetComponent<Renderer>();
        
    }

    public void VanishingAct() {
        myRenderer.enabled = false; 
    }

    public void Appear() {
        myRenderer.enabled = true; 
    }
    
}
