/*
 * The center pivot of the gem puzzle, whose turn carries gems that belong to its four neighbouring
 * pivots. Rotate takes the facing gem from each neighbour, parents those gems to this object and
 * starts a three-phase animation that SelectedUpdate advances. The pivot moves 0.1 on local y over
 * 0.2 s, turns 90° about local y over 0.4 s, and moves back over 0.2 s, with IsRotating true the
 * whole time. ReturnParents then gives each gem back to the neighbour slot it was taken from.
 * Selection only swaps between the standard and highlight materials.
 */
using UnityEngine;

public class GemPuzzleCenterPivot : GemPuzzlePivotSelectable {

    //Private Variables
    
    private bool isRotating;
    /// <summary>
    /// Tells the two move phases apart: false while moving out before the turn, true while moving
    /// back after it.
    /// </summary>
    private bool hasRotated;
    private Quaternion startRotation;
    private Quaternion targetRotation;
    private Vector3 startMoveUpPos;
    private Vector3 startMoveDownPos;
    private Vector3 MoveStartPos;
    private Vector3 MoveTargetPos;
    /// <summary>
    /// Nothing here ever changes this, so IsCorrect always returns true for the center pivot.
    /// </summary>
    private bool isCorrect = true;

    /// <summary>
    /// A value of 1 means that phase is idle. Rotate sets the move progress to 0 to start the
    /// sequence.
    /// </summary>
    private float currentProgress = 1;
    private float currentMoveProgress = 1;


    //Public Varaibles
    [Header("Renderer Constants")]
    [UnityEngine.Serialization.FormerlySerializedAs("renderer")]public Renderer myRenderer;
    private Material StandardMat;
    public Material HighlightMat;

    [Header("Gem Variables")]
    public GemPuzzleGem northGem;
    public GemPuzzleGem eastGem;
    public GemPuzzleGem southGem;
    public GemPuzzleGem westGem;

    public GemPuzzlePivotSelectable NorthPivot;
    public GemPuzzlePivotSelectable EastPivot;
    public GemPuzzlePivotSelectable SouthPivot;
    public GemPuzzlePivotSelectable WestPivot;

    [Header("Selection Constants")]
    public GemPuzzlePivotSelectable downArr;
    public GemPuzzlePivotSelectable upArr;
    public GemPuzzlePivotSelectable rightArr;
    public GemPuzzlePivotSelectable leftArr;


    public override bool IsRotating { get { return isRotating; } }

    public override bool IsCorrect { get { return isCorrect; } }

    public override GemPuzzleGem NorthGem { get { return northGem; } set { northGem = value; } }

    public override GemPuzzleGem EastGem { get { return eastGem; } set { eastGem = value; } }
    public override GemPuzzleGem SouthGem { get { return southGem; } set { southGem = value; } }
    public override GemPuzzleGem WestGem { get { return westGem; } set { westGem = value; } }

    public override GemPuzzlePivotSelectable DownArr { get { return downArr; } }
    public override GemPuzzlePivotSelectable LeftArr { get { return leftArr; } }
    public override GemPuzzlePivotSelectable RightArr { get { return rightArr; } }
    public override GemPuzzlePivotSelectable UpArr { get { return upArr; } }

    private void Start()
    {
        // Replaces any renderer set in the inspector with this object's own. StandardMat keeps
        // that renderer's material so UnsetSelected can restore it.
        myRenderer = GetComponent<Renderer>();
        StandardMat = myRenderer.material;
        startMoveUpPos = transform.localPosition;
        // The move target is 0.1 above the rest position on local y, and the move out heads there.
        startMoveDownPos = startMoveUpPos + new Vector3(0, 0.1f, 0);
    }

    public override void SelectedUpdate()
    {
        if(currentMoveProgress < 1)
        {
            // Worked number: at 60 fps each frame adds about 0.083, so a move takes about 12
            // frames. Lerp clamps t, so going past 1 lands exactly on the target.
            currentMoveProgress += Time.deltaTime / 0.2f;
            transform.localPosition = Vector3.Lerp(MoveStartPos, MoveTargetPos, currentMoveProgress);
            isRotating = true;

            if(currentMoveProgress >= 1)
            {
                // At the end of a move, the first move sets up the turn from the current rotation
                // and the return move ends the sequence. The turn block below runs in the same
                // frame.
                if (!hasRotated)
                {
                    currentProgress = 0;
                    startRotation = transform.localRotation;
                    targetRotation = startRotation * Quaternion.Euler(new Vector3(0, 90, 0));
                }
                else
                {
                    hasRotated = false;
                    isRotating = false;
                }
            }
        }

        if(currentProgress < 1)
        {
            // Mathf.Min of a single value returns that value, so progress grows by 1/0.4 per
            // second with no cap. Slerp clamps t, so a value such as 1.03 still gives the exact
            // 90° target.
            currentProgress = Mathf.Min(currentProgress + Time.deltaTime / 0.4f);
            transform.localRotation = Quaternion.Slerp(startRotation, targetRotation, currentProgress);
            if(currentProgress >= 1)
            {
                // Starting the return move here lets the move block on the next frame bring the
                // pivot back to rest.
                currentMoveProgress = 0;
                MoveStartPos = startMoveDownPos;
                MoveTargetPos = startMoveUpPos;
                hasRotated = true;
            }
        }

        
    }

    public override void SetSelected()
    {
        myRenderer.material = HighlightMat;
    }

    public override void UnsetSelected()
    {
        myRenderer.material = StandardMat;
    }

    public override void Rotate()
    {
        
        // Each neighbour must already hold a gem in its facing slot, or the transform access
        // throws.
        northGem = NorthPivot.SouthGem;
        northGem.transform.parent = transform;
        eastGem = EastPivot.WestGem;
        eastGem.transform.parent = transform;
        southGem = SouthPivot.NorthGem;
        southGem.transform.parent = transform;
        westGem = WestPivot.EastGem;
        westGem.transform.parent = transform;

        MoveStartPos = startMoveUpPos;
        MoveTargetPos = startMoveDownPos;
        currentMoveProgress = 0;
        hasRotated = false;
        isRotating = true;
    }

    public override void ReturnParents()
    {
        
        // Assumes Rotate has filled all four fields. Writing the slots back makes the neighbours
        // own their gems again.
        northGem.transform.parent = NorthPivot.transform;
        NorthPivot.SouthGem = northGem;
        eastGem.transform.parent = EastPivot.transform;
        EastPivot.WestGem = eastGem;
        southGem.transform.parent = SouthPivot.transform;
        SouthPivot.NorthGem = southGem;
        westGem.transform.parent = WestPivot.transform;
        WestPivot.EastGem = westGem;
    }
}
