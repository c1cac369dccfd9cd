// Stand-in for UnityEngine.UI.VerticalLayoutGroup: places its active children in a column, spacing apart, in their order,
// before each frame is drawn (LateUpdate). Sizes and padding are not computed.
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : MonoBehaviour
    {
        const float spacing = 50f;

        void LateUpdate()
        {
            int row = 0;
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) child.localPosition = new Vector3(0f, -spacing * row++, 0f);
        }
    }
}
