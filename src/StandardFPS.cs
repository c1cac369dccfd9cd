/*
 * Shows a frame-rate label: Update averages per-frame rates over updateInterval seconds and
 * rebuilds displayText when each interval ends, and OnGUI draws that text in DrawRect, optionally
 * with a named style.
 */
using UnityEngine;

public class StandardFPS : MonoBehaviour
{
    private string displayText;
    private float accum;
    private int frames;
    private float timeleft;

    public float updateInterval = 0.5f;
    
    private Rect drawRect = new Rect(0f, 0f, 200f, 30f);
    public Rect DrawRect
    {
        get { return drawRect; }
        set { drawRect = value; }
    }

    public string LabelStyle { get; set; }
    public bool ShowMs { get; set; }

    private void Start()
    {
        timeleft = updateInterval;
    }

    public void Update()
    {
        if(enabled)
        {
            timeleft -= Time.deltaTime;

            // deltaTime is already multiplied by timeScale, so this ratio is the unscaled frame
            // rate; three frames of 0.02 s each add 50, averaging 50.00 FPS, or 20.0 ms with
            // ShowMs.
            accum += (Time.timeScale / Time.deltaTime);
            frames++;

            if (timeleft <= 0f)
            {
                float fps = (accum / frames);

                displayText = string.Format("{0:F2} FPS", fps);

                if (ShowMs)
                {
                    displayText += string.Format(" - {0:F1} ms", 1000f / fps);
                }

                timeleft = updateInterval;
                accum = 0f;
                frames = 0;
            }
        }
    }

    public void OnGUI()
    {
        if (enabled)
        {
            GUIStyle guiStyle = GUI.skin.label;

            if (!string.IsNullOrEmpty(LabelStyle))
            {
                // A string converts to the GUIStyle of that name in the current skin.
                guiStyle = (GUIStyle)LabelStyle;
            }
            GUI.Label(DrawRect, displayText, guiStyle);
        }
    }
}
