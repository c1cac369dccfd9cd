/*
 * F10, F11 and F12 switch the game to fullscreen at 1280x720, 1680x1050 and 1920x1080. The class
 * also has getters for three post-processing components and helpers that step an enum value up or
 * down.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DebugEffectsTogglerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Each access calls GetComponent again; the result is not cached.
        /// </summary>
        private ScionEngine.ScionPostProcess ScionPostProcess
        {
            get { return GetComponent<ScionEngine.ScionPostProcess>(); }
        }

        private Smaa.SMAA SMAA
        {
            get { return GetComponent<Smaa.SMAA>(); }
        }
        private SSAOPro SSAOPro
        {
            get { return GetComponent<SSAOPro>(); }
        }
        private void LateUpdate()
        {
            if (Input.GetKeyDown(KeyCode.F10))
            {
                Screen.SetResolution(1280, 720, true);
            }
            if (Input.GetKeyDown(KeyCode.F11))
            {
                Screen.SetResolution(1680, 1050, true);
            }
            if (Input.GetKeyDown(KeyCode.F12))
            {
                Screen.SetResolution(1920, 1080, true);
            }
        }

        /// <summary>
        /// Returns the enum value after current and stops at the last one: for values A, B, C, B
        /// gives C and C stays C. A value that is not found comes back unchanged.
        /// </summary>
        private T InceaseEnum<T>(T current)
        {
            T[] values = (T[])Enum.GetValues(current.GetType());
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i].Equals(current))
                {
                    return i == values.Length - 1 ? values[i] : values[i + 1];
                }
            }
            return current;
        }

        /// <summary>
        /// Works like InceaseEnum in the other direction: B gives A, and A stays A.
        /// </summary>
        private T DecreaseEnum<T>(T current)
        {
            T[] values = (T[])Enum.GetValues(current.GetType());
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i].Equals(current))
                {
                    return i == 0 ? values[i] : values[i - 1];
                }
            }
            return current;
        }
    }
}
