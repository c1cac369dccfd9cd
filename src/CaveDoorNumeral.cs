/*
 * One numeral tile of the cave door grid: its value runs from 1 to 9, shown by its X rotation, and
 * it turns to the next or previous value in a half-second animation. The owning puzzle calls
 * OnUpdate on every tile each frame to advance the animation and clear the change flag. It then
 * calls SelectedUpdate on the selected tile, which reads up/down input only once the tile is
 * locked in. Locking in swaps the border material, and tiles with Rotatable false show a plate and
 * are skipped by the puzzle's navigation.
 */
using UnityEngine;

public class CaveDoorNumeral : CaveDoorSelectable 
{

    Quaternion startPosition;
    Quaternion targetPosition;
    public bool isRotating;
    public bool Rotatable;
    bool _isLockedIn;

    public GameObject SelectionBorder;
    public Material LockedSelectionMaterial;
    public GameObject UnavailablePlate;

    Renderer _selectionRenderer;
    Material _defaultSelectionMaterial;

    /// <summary>
    /// Declaration order matters: each member's integer value drives both the displayed value and
    /// the rotation angle.
    /// </summary>
    public enum NUMERAL_STATE
    {
        I,
        II,
        III,
        IV,
        V,
        VI,
        VII,
        VIII,
        IX

    };

    public NUMERAL_STATE NumState;

    bool wasChanged = false;

    float currentProgress = 1f;

    public override bool ConfirmedSelected
    {
        get
        {
            return _isLockedIn;
        }
        set
        {
            _isLockedIn = value;
            _selectionRenderer.material = _isLockedIn ? LockedSelectionMaterial : _defaultSelectionMaterial;
        }
    }
    public override int Value
    {
        get
        {
            return (int)NumState + 1;
        }
    }

    void Start()
    {
        _selectionRenderer = SelectionBorder.GetComponent<Renderer>();
        // Kept so that unlocking can restore the border's original material.
        _defaultSelectionMaterial = _selectionRenderer.material;
        if (!Rotatable)
        {
            UnavailablePlate.gameObject.SetActive(true);
        }
        // Each step is -40 degrees around X, so nine states cover the full turn; for example IV
        // sits at -120 degrees.
        transform.localRotation = Quaternion.Euler(new Vector3(-40 * (int)NumState, 0, 0));
    }

    public override event EventHandler<object, System.EventArgs> OnDigitAltered;

    public override void OnUpdate()
    {

        if (currentProgress < 1f)
        {
            // Dividing by 0.5 makes progress go from 0 to 1 in half a second.
            currentProgress = Mathf.Min(currentProgress + Time.deltaTime / 0.5f);
            transform.localRotation = Quaternion.Slerp(startPosition, targetPosition, currentProgress);
            isRotating = true;
            if (currentProgress >= 1f)
            {
                isRotating = false;
            }
        }
        // Cleared after the puzzle has read it, so WasChanged is true only in the frame a turn
        // starts; SelectedUpdate, which sets it, runs after this in the same frame.
        wasChanged = false;
    }

    public override bool IsBusy
    {
        get
        {
            return isRotating;
        }
    }
    public override bool WasChanged
    {
        get
        {
            return wasChanged;
        }
    }
    public override bool isRotatable
    {
        get
        {
            return Rotatable;
        }
    }
    public void RotateUp()
    {
        // isRotating is set only by OnUpdate, so a new turn is accepted only after the previous
        // one has finished.
        if (!isRotating)
        {
            currentProgress = 0f;
            startPosition = transform.localRotation;
            NumStateChangePos();
            // Going from IX to I, the start is -320 degrees and the target is 0, and -320 is the
            // same orientation as 40; Slerp takes the shorter arc, so the tile still turns one 40
            // degree step.
            targetPosition = Quaternion.Euler(new Vector3(-40 * (int)NumState, 0, 0));
            EventHelper.RaiseEvent<object, System.EventArgs>(this, OnDigitAltered, System.EventArgs.Empty);
            //digit alter event
            wasChanged = true;
        }
    }
    public void RotateDown()
    {
        if (!isRotating)
        {
            currentProgress = 0f;
            startPosition = transform.localRotation;
            NumStateChangeNeg();
            targetPosition = Quaternion.Euler(new Vector3(-40 * (int)NumState, 0, 0));
            EventHelper.RaiseEvent<object, System.EventArgs>(this, OnDigitAltered, System.EventArgs.Empty);
            //digit alter event
            wasChanged = true;
        }
    }

    public void NumStateChangePos()
    {
        if (NumState != NUMERAL_STATE.IX)
        {
            NumState = (NUMERAL_STATE)((int)NumState + 1);
        }
        else
        {
            // Wraps so the value cycles from 9 back to 1.
            NumState = NUMERAL_STATE.I;
        }
    }
    public void NumStateChangeNeg()
    {
        if (NumState != NUMERAL_STATE.I)
        {
            NumState = (NUMERAL_STATE)((int)NumState - 1);
        }
        else
        {
            // Wraps so the value cycles from 1 back to 9.
            NumState = NUMERAL_STATE.IX;
        }
    }

    public override void SetSelected()
    {
        SelectionBorder.gameObject.SetActive(true);
    }

    public override void UnsetSelected()
    {
        SelectionBorder.gameObject.SetActive(false);
    }

    public override void SelectedUpdate()
    {
        // Up/down turn the tile only while it is locked in; otherwise the puzzle uses them to move
        // the selection.
        if (ConfirmedSelected)
        {
            if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleUp())
            {
                RotateUp();
            }
            if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleDown())
            {
                RotateDown();
            }
        }
    }
}
