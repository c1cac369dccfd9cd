/*
 * An outer pivot of the gem puzzle with four gem slots. It counts as correct when all four gems
 * match CorrectColour, and it checks this again on every Update. Rotate starts the same out,
 * quarter-turn and back animation as the center pivot, with IsRotating true throughout, but it
 * moves only while something calls SelectedUpdate. This pivot does not take gems from its
 * neighbours, and its ReturnParents does nothing.
 */
using UnityEngine;

public class GemPuzzlePivotpoint : GemPuzzlePivotSelectable {

    //Private Variables
    private bool isRotating;
    private bool hasRotated;
    public GemPuzzleGem.GemColor CorrectColour;
    private bool isCorrect;
    private Quaternion startRotation;
    private Quaternion targetRotation;
    private Vector3 startMoveUpPos;
    private Vector3 startMoveDownPos;
    private Vector3 MoveStartPos;
    private Vector3 MoveTargetPos;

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
        // Unlike the center pivot, Start uses the renderer set in the inspector, so myRenderer
        // must be assigned there.
        StandardMat = myRenderer.material;
        startMoveUpPos = transform.localPosition;
        // 0.1 above the rest position on local y. The first move heads here and the second comes
        // back to rest.
        startMoveDownPos = startMoveUpPos + new Vector3(0, 0.1f, 0);
    }

    private void Update()
    {
        // All four slots must hold a gem. A null gem makes this line throw on every frame.
        if(northGem.Colour == CorrectColour && eastGem.Colour == CorrectColour && southGem.Colour == CorrectColour && westGem.Colour == CorrectColour)
        {
            isCorrect = true;
        }
        else
        {
            isCorrect = false;
        }
    }

    public override void SelectedUpdate()
    {
        if (currentMoveProgress < 1)
        {
            // At 60 fps each frame adds about 0.083, so one move takes about 12 frames. Lerp
            // clamps any overshoot past 1.
            currentMoveProgress += Time.deltaTime / 0.2f;
            transform.localPosition = Vector3.Lerp(MoveStartPos, MoveTargetPos, currentMoveProgress);
            isRotating = true;

            // After the first move this starts the 90° turn from the current rotation, and after
            // the second move it clears IsRotating.
            if (currentMoveProgress >= 1)
            {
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

        if (currentProgress < 1)
        {
            // A single-argument Min leaves the value unchanged, so progress can pass 1. Slerp
            // clamps t, which keeps the final angle exact. The turn takes 0.4 s.
            currentProgress = Mathf.Min(currentProgress + Time.deltaTime / 0.4f);
            transform.localRotation = Quaternion.Slerp(startRotation, targetRotation, currentProgress);
            if (currentProgress >= 1)
            {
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
        // Needs Start to have run first so that startMoveUpPos holds the rest position.
        MoveStartPos = startMoveUpPos;
        MoveTargetPos = startMoveDownPos;
        currentMoveProgress = 0;
        hasRotated = false;
        isRotating = true;
    }

    public override void ReturnParents()
    {
      
    }
}
