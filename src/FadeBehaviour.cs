/*
 * Unity component that owns a Fader, copies the inspector color into it and advances it every
 * frame.
 */
using UnityEngine;

public class FadeBehaviour : MonoBehaviour {
    public Color fadeColor = Color.black;

    private readonly Fader fader = new Fader();

    public Fader Fader {
        get { return this.fader; }
    }

    // ReSharper disable once UnusedMember.Local
    private void Update() {
        this.fader.FadeColor = this.fadeColor;
        this.fader.OnUpdate();
    }
}
