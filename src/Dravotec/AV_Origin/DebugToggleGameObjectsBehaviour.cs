/*
 * When the configured key is pressed, flips each listed object's own active flag.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DebugToggleGameObjectsBehaviour : MonoBehaviour
    {
        [SerializeField]
        private KeyCode _keyCode;
        [SerializeField]
        private GameObject[] _toggleObjects;

        private void Update()
        {
            if (Input.GetKeyDown(_keyCode))
            {
                for (int i = 0; i < _toggleObjects.Length; i++)
                {
                    // Each object flips on its own, so objects that start in different states stay
                    // opposite after a toggle.
                    _toggleObjects[i].SetActive(!_toggleObjects[i].activeSelf);
                }
            }
        }
    }
}
