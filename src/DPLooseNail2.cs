using UnityEngine;
using UnityEngine.Serialization;

public class DPLooseNail2 : MonoBehaviour
{
	[FormerlySerializedAs("renderer")] public Renderer myRenderer;

    // Start is called before the first frame update
    void Start()
    {
        myRenderer = GetComponent<Renderer>();
    }

    /// <summary>
    /// Hides only the renderer, leaving the object active.
    /// </summary>
    public void VanishingAct() {
        myRenderer.enabled = false; 
    }

    public void Appear() {
        myRenderer.enabled = true; 
    }
}
