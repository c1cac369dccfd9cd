/*
 * When StartOverride is called, writes this component's fog color, start and end distances and
 * density into Unity's global RenderSettings.
 */
using UnityEngine;

public class RenderSettingsOverride : MonoBehaviour 
{
	public float fogDensity = 0.02f;
	public Color fogColor;
	public float fogStartDistance;
	public float fogEndDistance;
	
	public void StartOverride()
	{
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogStartDistance = fogStartDistance;
		RenderSettings.fogEndDistance = fogEndDistance;
		RenderSettings.fogDensity = fogDensity;
    }
}
