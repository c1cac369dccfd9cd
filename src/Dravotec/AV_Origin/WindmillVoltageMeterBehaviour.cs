/*
 * Turns a voltage into a pointer angle: the voltage is clamped to 0..25 and multiplied by 7.2
 * degrees about z, so 10 volts gives 72 degrees and 25 or more gives 180.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class WindmillVoltageMeterBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Transform _voltageMeterPointer;

        private void Awake()
        {
        }
        public void SetVoltage(int voltage)
        {
            voltage = Math.Max(0, Math.Min(voltage, 25));

            const float singleVoltageRotation = 7.2f;

            _voltageMeterPointer.localEulerAngles = new Vector3(0, 0, singleVoltageRotation * voltage);
        }
    }
}
