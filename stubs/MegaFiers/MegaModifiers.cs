// Stand-in for MegaFiers' MegaModifiers, the component that runs a mesh's modifier stack: plain; MegaModContext only holds a reference to one.
public class MegaModifiers : UnityEngine.MonoBehaviour
{
}
