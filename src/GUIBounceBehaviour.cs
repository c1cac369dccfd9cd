/*
 * Produces a repeating bounce offset for GUI elements. StartBounce sets the first bounce's
 * amplitude as a fraction of screen height and its duration. Update, called each frame, evaluates
 * a sine over the current bounce, then shrinks both duration and amplitude by NextBounceModifier
 * for the next one. After the set number of bounces it waits BounceCooldown and starts again,
 * until StopBounce zeroes the offset.
 */
using UnityEngine;

public class GUIBounceBehaviour {
    /// <summary>
    /// Negative by default; at 1000 px screen height the first bounce peaks at -60 px.
    /// </summary>
    private float bounceAmountFract         = -0.06f;
    private float numberOfBounces           = 3f;
    private float bounceCooldown            = 1.5f;
    private float bounceTime                = 0.5f;
    private float nextBounceModifier        = 0.66f;
    private bool fullWaveMotion             = false;

    private float currentTime               = 0f;
    private float currentBounce             = 0f;
    private float currentBounceAmount       = 0f;
    private float currentBounceTime         = 0f;
    private bool  isBouncing                = false;
    private float currentBounceOffset       = 0f;

    public float BounceAmountFract   { get { return this.bounceAmountFract;   } set { this.bounceAmountFract   =  value; }}
    public float NumberOfBounces     { get { return this.numberOfBounces;     } set { this.numberOfBounces     =  value; }}
    public float BounceCooldown      { get { return this.bounceCooldown;      } set { this.bounceCooldown      =  value; }}
    public float BounceTime          { get { return this.bounceTime;          } set { this.bounceTime          =  value; }}
    public bool  FullWaveMotion      { get { return this.fullWaveMotion;      } set { this.fullWaveMotion      =  value; }}
    public float NextBounceModifier  { get { return this.nextBounceModifier;  } set { this.nextBounceModifier  =  value; }}

    public bool  IsBouncing          { get { return this.isBouncing;          } }
    public float CurrentBounceOffset { get { return this.currentBounceOffset; } }

    public void Update() {
        if (this.isBouncing) {
            currentTime += Time.deltaTime;
            // currentBounce starts at 1, so the default runs three bounces.
            if (currentBounce <= NumberOfBounces) {
                // A half wave is one hump over 0 to π; a full wave swings out and back over 0 to
                // 2π.
                float halfWaveMod = (this.fullWaveMotion)? 1f : 0.5f;
                // Clamping holds the sine at its end value, zero, once the bounce time has passed.
                this.currentBounceOffset = Mathf.Sin(Mathf.Clamp01(currentTime / currentBounceTime) * Mathf.PI * 2 * halfWaveMod) * currentBounceAmount;

                if (currentTime > this.currentBounceTime) {
                    // Leftover time carries into the next, shorter bounce; with defaults the
                    // bounces last 0.5, 0.33 and about 0.218 s.
                    currentTime            -= this.currentBounceTime;
                    currentBounce          += 1f;
                    currentBounceTime      *= this.nextBounceModifier;
                    currentBounceAmount    *= this.nextBounceModifier;
                }
            }
            else {
                // Cooldown counts from the end of the last bounce, and meanwhile the offset stays
                // at the zero it ended on.
                if (currentTime > this.bounceCooldown) {
                    this.StartBounce();
                }
            }
        }
    }
	
    public void StartBounce() {
        currentTime = 0f;
        currentBounce = 1f;
        isBouncing = true;
        currentBounceAmount = this.bounceAmountFract * Screen.height;
        currentBounceTime = this.bounceTime;
    }

    public void StopBounce() {
        isBouncing = false;
        currentBounceOffset = 0f;
    }
}
