using UnityEngine;

/// <summary>
/// Passes when the graphics device renders with OpenGL.
/// </summary>
public class RenderingOpenGLCondition : Condition
{
	/// <summary>
	/// Gets a value indicating whether this <see cref="RenderingOpenGLCondition"/> passes.
	/// </summary>
	/// <value><c>true</c> if passes; otherwise, <c>false</c>.</value>
	public override bool Passes
	{
		get
		{
			// Prefix test on the device version string.
			return SystemInfo.graphicsDeviceVersion.StartsWith("OpenGL");
		}
	}
}
