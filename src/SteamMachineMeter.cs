/*
 * A needle meter whose value maps to an x rotation of (value - 25) * -3 degrees, so 25 is level,
 * 35 is -30° and 15 is +30°. startMove adds to the value and slerps the needle there over 0.5 s in
 * Update, while SetValue jumps there at once. Update also raises outofBorder on every frame that
 * the x angle reads from 60 to 315 degrees.
 */
using UnityEngine;
using Dravotec.AV_Origin;

public class SteamMachineMeter : MonoBehaviour
{

    public int MeterValue { get; private set; }

    private Quaternion startRotation;
    private Quaternion targetRotation;
    private bool isRotating;
    /// <summary>
    /// 1 means idle, and startMove sets it to 0 to begin a move.
    /// </summary>
    private float currentProgress = 1;

    public bool IsRotating { get { return isRotating; } }

    public event System.EventHandler<System.EventArgs> outofBorder;

    public void Update()
    {
        if (currentProgress < 1)
        {
            currentProgress = Mathf.Min(currentProgress + Time.deltaTime / 0.5f);
            transform.localRotation = Quaternion.Slerp(startRotation, targetRotation, currentProgress);
            isRotating = true;
            if (currentProgress >= 1) 
            {
                isRotating = false;
            }
        }
        // localEulerAngles.x reads 0 to 360. A tilt of -45° reads as 315, which is the upper end
        // of the band checked below.
        if (transform.localEulerAngles.x <= -45)
        {
            EventHelper.RaiseEvent(this, outofBorder, System.EventArgs.Empty);
        }

        // Worked numbers: a value of 5 gives 60° and a value of 40 gives -45°, which reads 315, so
        // the needle goes out of bounds at about those values.
        if (transform.localEulerAngles.x >= 60)
        {
            if (transform.localEulerAngles.x <= 315)
            {
                EventHelper.RaiseEvent(this, outofBorder, System.EventArgs.Empty);
            }
        }
    }
    /// <summary>
    /// The value is not clamped. Each move starts from the needle's current rotation, so a call
    /// made during a move carries on smoothly from there.
    /// </summary>
    public void startMove(int addedValue)
    {
        MeterValue += addedValue;
        startRotation = transform.localRotation;
        targetRotation = GetMeterRotation(MeterValue);
        currentProgress = 0;
    }

    /// <summary>
    /// Clears only the flag. If a move is still under way, Update keeps turning the needle and sets
    /// the flag again.
    /// </summary>
    public void Stop()
    {
        isRotating = false;
    }

    public void SetValue(int value)
    {
        MeterValue = value;
        transform.localRotation = GetMeterRotation(MeterValue);
    }

    private Quaternion GetMeterRotation(int value)
    {
        return Quaternion.Euler(new Vector3((value - 25) * -3, 0, 0));
    }
}
