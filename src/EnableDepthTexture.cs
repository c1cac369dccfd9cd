using UnityEngine;

/// <summary>
/// Convenience script for enabling depth texture generation for cameras that need it.
/// </summary>
[RequireComponent( typeof ( Camera ) )]
[ExecuteInEditMode]
public class EnableDepthTexture : MonoBehaviour
{
	/// <summary>
	/// If <c>true</c> then depth texture will be generated also while in the editor.
	/// </summary>
	public bool EnableInEditor = true;
	
	/// <summary>
	/// ExecuteInEditMode makes this run in the editor as well; EnableInEditor is never read here.
	/// </summary>
	private void OnEnable ()
	{
		// just always enable depth regardless of conditions
		GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
	}
	
	private void OnDisable ()
	{
		// Clearing the mode also drops depth modes that other scripts set on this camera.
		GetComponent<Camera>().depthTextureMode = DepthTextureMode.None;
	}
	
	private void Update ()
	{
	}
}
