/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DebugShowCameraStatsBehaviour : MonoBehaviour
    {
    }
}
