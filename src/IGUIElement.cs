/// <summary>
/// Something the HUD draws and updates; IsOverView takes a point in GUI coordinates.
/// </summary>
public interface IGUIElement
{
    void Draw();
    void OnUpdate();
    bool IsOverView(float x, float y);
}
