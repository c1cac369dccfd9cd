/*
 * Declares only a KeyCode field set in the Inspector, and no methods.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DebugTeleportBehaviour : MonoBehaviour
    {
        [SerializeField]
        private KeyCode _keycode;
    }
}
