using UnityEngine;

/// <summary>
/// Drives blend shape 0 of the spring mesh from the linked pin's lift amount each frame.
/// </summary>
public class LockpickSpring : MonoBehaviour 
{
	public LockpickPin Pin;

	private SkinnedMeshRenderer skinnedMeshRenderer;

	// Use this for initialization
	void Start () 
	{
		this.skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
		// Starts relaxed so the spring does not show a stale pose before the first Update.
		this.skinnedMeshRenderer.SetBlendShapeWeight(0, 0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		this.skinnedMeshRenderer.SetBlendShapeWeight(0, this.Pin.CurrentUpPercent);
	}
}
