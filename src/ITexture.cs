/// <summary>
/// Exposes a single read-only Unity Texture that implementers supply.
/// </summary>
public interface ITexture
{
	UnityEngine.Texture Texture {get;}
}
