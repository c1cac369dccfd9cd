/*
 * Has no effect in a scene: its Awake and Update bodies are empty.
 */
using UnityEngine;

namespace Dravotec.x
{
    public class TorchController : MonoBehaviour
    {

        void Awake()
        {
        }

        void Update()
        {
        }
    }
}
