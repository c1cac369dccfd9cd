/// <summary>
/// A GUI that can be drawn into render textures as well as onto the screen.
/// </summary>
public interface IGUIRenderTarget
{
}
