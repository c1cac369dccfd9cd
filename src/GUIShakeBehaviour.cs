/*
 * Produces a repeating shake offset built from shrinking half-sine pulses. Startshake sets the
 * first pulse's amplitude from screen height and its duration. Update, called each frame,
 * evaluates the current pulse, then multiplies duration and amplitude by the modifier. After the
 * set number of pulses it waits ShakeCooldown and restarts; Stopshake halts it and zeroes the
 * offset.
 */
using UnityEngine;

public class GUIShakeBehaviour {
    private float shakeAmountFract         = -0.06f;
    private float numberOfShakes           = 3f;
    private float shakeCooldown            = 1.5f;
    private float shakeTime                = 0.5f;
    private float nextShakeModifier        = 0.66f;

    private float currentTime               = 0f;
    private float currentShake             = 0f;
    private float currentShakeAmount       = 0f;
    private float currentShakeTime         = 0f;
    private bool  isBouncing                = false;
    private float currentShakeOffset       = 0f;

    public float ShakeAmountFract   { get { return this.shakeAmountFract;   } set { this.shakeAmountFract   =  value; }}
    public float NumberOfShakes     { get { return this.numberOfShakes;     } set { this.numberOfShakes     =  value; }}
    public float ShakeCooldown      { get { return this.shakeCooldown;      } set { this.shakeCooldown      =  value; }}
    public float ShakeTime          { get { return this.shakeTime;          } set { this.shakeTime          =  value; }}
    public float NextshakeModifier  { get { return this.nextShakeModifier;  } set { this.nextShakeModifier  =  value; }}

    public bool  IsBouncing          { get { return this.isBouncing;          } }
    public float CurrentShakeOffset { get { return this.currentShakeOffset; } }

    public void Update() {
        if (this.isBouncing) {
            currentTime += Time.deltaTime;
            // currentShake starts at 1, so defaults give three pulses lasting 0.5, 0.33 and about
            // 0.218 s, peaking at -60, -39.6 and about -26.1 px on a 1000 px screen.
            if (currentShake <= NumberOfShakes) {
                // Sine over 0 to π never goes negative, so every pulse moves the same way, set by
                // the sign of ShakeAmountFract.
                this.currentShakeOffset = Mathf.Sin(Mathf.Clamp01(currentTime / currentShakeTime) * Mathf.PI) * currentShakeAmount;
                if (currentTime > this.currentShakeTime) {
                    // Carries overshoot into the next pulse.
                    currentTime            -= this.currentShakeTime;
                    currentShake          += 1f;
                    currentShakeTime      *= this.nextShakeModifier;
                    currentShakeAmount    *= this.nextShakeModifier;
                }
            }
            else {
                // Cooldown counts from the end of the last pulse, including the carried overshoot.
                if (currentTime > this.shakeCooldown) {
                    this.Startshake();
                }
            }
        }
    }
	
    public void Startshake() {
        currentTime = 0f;
        currentShake = 1f;
        isBouncing = true;
        currentShakeAmount = this.shakeAmountFract * Screen.height;
        currentShakeTime = this.shakeTime;
    }

    public void Stopshake() {
        isBouncing = false;
        currentShakeOffset = 0f;
    }
}
