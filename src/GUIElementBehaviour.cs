/*
 * Abstract MonoBehaviour base for components implementing IGUIElement's draw, update and hit test.
 */
using UnityEngine;

public abstract class GUIElementBehaviour : MonoBehaviour, IGUIElement {
    public abstract void Draw();
    public abstract void OnUpdate();
    public abstract bool IsOverView(float x, float y);
}
