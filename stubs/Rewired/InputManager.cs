// Stand-in for Rewired InputManager: the component that holds Rewired's settings in a scene; plain, it holds nothing.
using UnityEngine;

namespace Rewired
{
    public class InputManager : MonoBehaviour
    {
    }
}
