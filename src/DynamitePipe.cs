/*
 * A grid pipe of the dynamite puzzle. RotateRight starts an animated quarter turn about z and at
 * once shifts openEnds and Pipestatus to the new orientation. OnUpdate, called by the puzzle each
 * frame, plays the animation and reports isRotating while it runs. RefreshConnection spreads the
 * connected-to-main flag to neighbours whose facing ends line up, and OnPuzzleStart scrambles the
 * pipe.
 */
using UnityEngine;

public class DynamitePipe : DynamitePipeSelectable
{
    private Quaternion startPos;
    private Quaternion targetPos;

    public override event EventHandler<object,System.EventArgs> OnRotatePipeOrPullHandle;
    public override event EventHandler<object,System.EventArgs> OnTimerPassed;

    public bool Rotatable;
    public override bool isRotatable => Rotatable;

    private bool Rotating;
    public override bool isRotating { get => Rotating; set => Rotating = value; }

    public bool Fourway;
    public override bool isFourway { get => Fourway; }

    public bool Twoway;
    public override bool isTwoway { get => Twoway; }

    public bool connectedToMain;
    public override bool isConnectedToMain { get => connectedToMain; set => connectedToMain = value; }
    public DynamitePipeSelectable leftPipe;
    public override DynamitePipeSelectable LeftPipe => leftPipe;

    public DynamitePipeSelectable rightPipe;
    public override DynamitePipeSelectable RightPipe => rightPipe;

    public DynamitePipeSelectable abovePipe;
    public override DynamitePipeSelectable AbovePipe => abovePipe;

    public DynamitePipeSelectable belowPipe;
    public override DynamitePipeSelectable BelowPipe => belowPipe;

    public Material StandardMat;
    public Material HighlightMat;
    public Renderer myRenderer;
    public DynamitePipeSelectable Handle;

    public DynamitePipeParticles particlesPrefab;
    private DynamitePipeParticles instantiatedParticles;

    /// <summary>
    /// Rotation state 0 to 3, one step per quarter turn; the puzzle's answer check reads it through
    /// PipeState.
    /// </summary>
    public int Pipestatus;
    public override int PipeState => Pipestatus;

    /// <summary>
    /// Progress runs from 0 to 1; starting at 1 means no animation plays until RotateRight resets
    /// it.
    /// </summary>
    private float currentProgress = 1f;

    // OpenEnds[0] is midpoint of above wall and pipe
    // OpenEnds[1] is midpoint of right wall and pipe
    // OpenEnds[2] is midpoint of below wall and pipe
    // OpenEnds[3] is midpoint of left wall and pipe
    public System.Collections.Generic.List<int> openEnds = new System.Collections.Generic.List<int>();
    public override System.Collections.Generic.List<int> OpenEnds { 
        get 
        {
            return openEnds;
        } 
        set
        {
            openEnds = value;
        } 
    }

    public override DynamitePipeParticles Particles => instantiatedParticles;

	/// <summary>
	/// The particles are created unparented at the pipe's position with its parent's rotation. A
	/// pipe with a prefab therefore needs a parent, and later turns of the pipe don't turn the
	/// particles.
	/// </summary>
	private void Awake()
	{
        if (particlesPrefab != null)
        {
            // Instantiate the particles prefab
            instantiatedParticles = Instantiate(particlesPrefab);
            instantiatedParticles.transform.position = transform.position;
            instantiatedParticles.transform.rotation = transform.parent.rotation;
        }
	}

	#region Damned start
	public void Start()
    {
        // Overwrites any renderer assigned in the inspector.
        myRenderer = GetComponent<Renderer>();
    }
    #endregion

    #region RotateRight
    public void RotateRight()
    {
        currentProgress = 0f;
        
        startPos = transform.localRotation;    //Slerp won't work without setting this initially
        targetPos = Quaternion.Euler(startPos.eulerAngles + new Vector3(0, 0, 90));

        EventHelper.RaiseEvent(this, OnRotatePipeOrPullHandle, System.EventArgs.Empty);

        // Rotate our open ends stack by inserting the last element at the first
        int lastElement = openEnds[3];
        // Example: [1,0,0,1] (top and left open) becomes [1,1,0,0] (top and right open), matching
        // the quarter turn.
        openEnds.RemoveAt(3);
        openEnds.Insert(0, lastElement);

        // Rotate pipe's rotation state
        if (Pipestatus < 3)
        {
            Pipestatus++;
        }
        else
        {
            Pipestatus = 0;
        }
    }

    #endregion

    public override void OnUpdate()
    {
        if (currentProgress < 1)
        {
            // Dividing by 0.5 makes a full turn take about half a second; at 60 frames per second
            // each frame adds about 0.033.
            currentProgress = Mathf.Min(currentProgress + Time.deltaTime / 0.5f);
            transform.localRotation = Quaternion.Slerp(startPos, targetPos, currentProgress);
            Rotating = true;

            if (currentProgress >= 1f)
            {
                Rotating = false;
            }
        }
    }

    public override void SelectedUpdate()
    {
        // Input is ignored while this pipe or the handle is turning, so openEnds cannot get ahead
        // of an animation still in progress.
        if ( !Rotating && !Handle.isRotating && Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleInteract())
        {
            RotateRight();
        }
    }

    public override void SetSelected()
    {
        myRenderer.material = HighlightMat;
    } //green highlight

    public override void UnsetSelected()
    {
        myRenderer.material = StandardMat;
    } //unhighlight


    //As name says... it happens once the puzzle starts
    public override void OnPuzzleStart()
    {
        // With int bounds, Random.Range excludes the upper bound, giving 0 to 3 quarter turns. The
        // turn is applied instantly, and Pipestatus equals the count, so the placed orientation is
        // state 0.
        int timesRotated = Random.Range(0, 4);
        // Rotate our open ends stack by inserting the last element at the first
        for(int i = timesRotated; i > 0; i--)
        {
            int lastElement = openEnds[3];
            openEnds.RemoveAt(3);
            openEnds.Insert(0, lastElement);
        }

        float angle = timesRotated * 90;

        Pipestatus = timesRotated;
        this.transform.Rotate(Vector3.forward, angle);
    }
    
    public override void RefreshConnection()
    {
        // Marking first stops the recursion from re-entering this pipe. A neighbour is entered
        // only if it is unmarked and both facing ends are open; for the left neighbour, its
        // OpenEnds[1] and this pipe's openEnds[3] must both be 1.
        connectedToMain = true;

        if (leftPipe != null && !leftPipe.isConnectedToMain && leftPipe.OpenEnds[1] == 1 && openEnds[3] == 1)
        {
            leftPipe.RefreshConnection();
        }
        if (belowPipe != null && !belowPipe.isConnectedToMain && belowPipe.OpenEnds[0] == 1 && openEnds[2] == 1)
        {
            belowPipe.RefreshConnection();
        }
        if (abovePipe != null && !abovePipe.isConnectedToMain && abovePipe.OpenEnds[2] == 1 && openEnds[0] == 1)
        {
            abovePipe.RefreshConnection();
        }
        if (rightPipe != null && !rightPipe.isConnectedToMain && rightPipe.OpenEnds[3] == 1 && openEnds[1] == 1)
        {
            rightPipe.RefreshConnection();
        }
    }
}
