/*
 * A fuse in the film projector puzzle. Each SelectNext call moves it one step around the cycle
 * Neutral, Outer, Middle, Inner and back to Neutral. Each state shows exactly one of four child
 * objects and keeps a matching private flag and fuseState, which FuseState reports. Start shows
 * only the Neutral object and sets only its flag. Selection just toggles the selection ring. The
 * four arrow fields name the neighbouring selectables for directional navigation, and the
 * per-frame hooks do nothing.
 */
using UnityEngine;

public class FilmprojectorFuse : FilmprojectorSelectable
{
    public GameObject selectRing;

    public enum FUSE_STATE
    {
        Neutral,
        Outer,
        Middle,
        Inner
    }

    public FUSE_STATE fuseState;
        
    public GameObject Outer;
    public GameObject Middle;
    public GameObject Inner;
    public GameObject Neutral;

    /// <summary>
    /// These flags mirror which of the four objects is active, and SelectNext reads them instead of
    /// fuseState.
    /// </summary>
    bool OuterActive;
    bool MiddleActive;
    bool InnerActive;
    bool NeutralActive;

    public FilmprojectorSelectable leftArr, rightArr, upArr, downArr;

    public override FUSE_STATE FuseState { get { return fuseState; } }

    public override FilmprojectorSelectable LeftArr { get { return leftArr; } }
    public override FilmprojectorSelectable RightArr { get { return rightArr; } }
    public override FilmprojectorSelectable UpArr { get { return upArr; } }
    public override FilmprojectorSelectable DownArr { get { return downArr; } }

    public void Start()
    {
        // Start sets no fuseState, so the field keeps its inspector value while the Neutral object
        // is shown.
        Outer.SetActive(false);
        OuterActive = false;

        Middle.SetActive(false);
        MiddleActive = false;

        Inner.SetActive(false);
        InnerActive = false;

        Neutral.SetActive(true);
        NeutralActive = true;
    }

    public override void OnUpdate()
    {
    }

    public override void SetSelected()
    {
        selectRing.SetActive(true);
    }

    public override void UnsetSelected()
    {
        selectRing.SetActive(false);
    }

    public override void SelectedUpdate()
    {
    }

    public override void SelectNext()
    {
        // The checks run in order and stop at the first true flag, so only one transition happens
        // per call. If no flag were set, the call would do nothing.
        if (OuterActive == true)
        {
            Outer.SetActive(false);
            OuterActive = false;

            Middle.SetActive(true);
            MiddleActive = true;
            fuseState = FUSE_STATE.Middle;
        }
        else if (MiddleActive == true)
        {
            Middle.SetActive(false);
            MiddleActive = false;

            Inner.SetActive(true);
            InnerActive = true;
            fuseState = FUSE_STATE.Inner;
        }
        else if (InnerActive == true)
        {
            Inner.SetActive(false);
            InnerActive = false;

            Neutral.SetActive(true);
            NeutralActive = true;
            fuseState = FUSE_STATE.Neutral;
        }
        else if (NeutralActive == true)
        {
            Neutral.SetActive(false);
            NeutralActive = false;

            Outer.SetActive(true);
            OuterActive = true;
            fuseState = FUSE_STATE.Outer;
        }
    }
}
