/*
 * Holds the scene components and logic for two board puzzles. For the absence board, border slots
 * and cards cache their world positions at Start. AbsenceBoardPuzzle moves a highlighted border or
 * card each frame from puzzle input, places a card onto a border or returns it to its start
 * position, and completes once every card sits on the border indexed by its CorrectAnswer. For the
 * animal lock, each lock caches its position and links to other locks in four directions, and each
 * key swaps its material for highlighting and hides or shows its renderer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dravotec.AV_Origin;

#region Absence Board
/// <summary>
/// A board slot; Carded is the card currently placed here, or null when the slot is empty.
/// </summary>
public class AbsenceBoardBorder : AbsenceBoardBorderSelectable
{
    public float x;
    public float y;
    public float z;
    public AbsenceBoardCard carded;

    public override float X
    {
        get { return x; }
    }
    public override float Y
    {
        get { return y; }
    }
    public override float Z
    {
        get { return z; }
    }
    public override AbsenceBoardCard Carded
    {
        get { return carded; }
        set { carded = value; }
    }

    /// <summary>
    /// Caches the world position once, so later Place calls use where the slot stood at Start even
    /// if it moves afterwards.
    /// </summary>
    void Start()
    {
        x = this.transform.position.x;
        y = this.transform.position.y;
        z = this.transform.position.z;
    }
}
public abstract class AbsenceBoardBorderSelectable : MonoBehaviour
{
    public abstract float X
    { get; }
    public abstract float Y
    { get; }
    public abstract float Z
    { get; }
    public abstract AbsenceBoardCard Carded
    { get; set; }
}

public class AbsenceBoardCard : AbsenceBoardCardSelectable
{
    [UnityEngine.Serialization.FormerlySerializedAs("renderer")]
    public Renderer myRenderer;
    public Material StandardMat;
    public Material HighlightMat;
    public int correctAnswer;

    /// <summary>
    /// Start position captured in Start and restored by Return.
    /// </summary>
    float StartX;
    float StartY;
    float StartZ;
    public bool isPlaced;
    public bool deployed;
    public override bool IsPlaced
    {
        get { return isPlaced; }
    }
    public override int CorrectAnswer
    {
        get { return correctAnswer; }
    }
    public override bool Deployed
    {
        get { return deployed; }
        set { deployed = value; }
    }
    public virtual void Start()
    {
        myRenderer = GetComponent<Renderer>();
        StartX = this.transform.position.x;
        StartY = this.transform.position.y;
        StartZ = this.transform.position.z;
    }
    public override void SelectedUpdate()
    {

    }
    public override void SetSelected()
    {
        // Renderer.materials hands back a copy, so slot 1 is changed on the array and the array is
        // assigned back; the renderer needs at least two materials.
        Material[] matUpdate = myRenderer.materials;
        matUpdate[1] = HighlightMat;
        myRenderer.materials = matUpdate;
    }
    public override void UnsetSelected()
    {
        Material[] mats = myRenderer.materials;
        mats[1] = StandardMat;
        myRenderer.materials = mats;
    }
    public override void Place(float x, float y, float z)
    {
        this.transform.position = new Vector3(x, y, z);
    }
    public override void Return()
    {
        this.transform.position = new Vector3(StartX, StartY, StartZ);
    }
}

public abstract class AbsenceBoardCardSelectable : MonoBehaviour
{
    public abstract void SetSelected();
    public abstract void SelectedUpdate();
    public abstract void UnsetSelected();
    public abstract void Place(float x, float y, float z);
    public abstract void Return();
    public abstract bool Deployed
    {
        get;
        set;
    }
    public abstract bool IsPlaced
    {
        get;
    }
    public abstract int CorrectAnswer
    {
        get;
    }
}

public class AbsenceBoardPuzzle : Puzzle {
    public event EventHandler<object, EventArgs> OnSelectAbsenceSlot;
    public event EventHandler<object, EventArgs> OnSelectCardSlot;
    public event EventHandler<object, EventArgs> OnActivateCardBoard;
    public event EventHandler<object, EventArgs> OnAddCardToAbsenceBoard;
    public event EventHandler<object, EventArgs> OnRemoveCardFromAbsenceBoard;
    public event EventHandler<object, EventArgs> OnPuzzleCompleted;

    private readonly List<AbsenceBoardCardSelectable> Cards;
    private readonly List<AbsenceBoardBorderSelectable> Borders;

    private AbsenceBoardCardSelectable selectedCard;
    private AbsenceBoardBorderSelectable selectedBorder;

	/// <summary>
	/// True while the player picks a card; false while moving between border slots.
	/// </summary>
	public bool CardSelectMode;

    public AbsenceBoardPuzzle( string puzzleID, List<AbsenceBoardCardSelectable> Cards, List<AbsenceBoardBorderSelectable> Borders ) : base( puzzleID ) {
        this.Cards = Cards;
        this.Borders = Borders;
    }
    public override void EnterPuzzle()
    {
        base.EnterPuzzle();
        // With no borders, selectedBorder stays null; the first card that is not deployed gets the
        // highlight.
        if ( Borders.Count > 0 ) {
            selectedBorder = Borders[ 0 ];
            selectedBorder.gameObject.SetActive( true );
        }
        for ( int i = 0; i < Cards.Count; ++i )
        {
            if ( !Cards[ i ].Deployed )
            {
                Cards[ i ].SetSelected();
                selectedCard = Cards[ i ];
                break;
            }
        }
    }
    public override void ExitPuzzle()
    {
        if (selectedBorder != null)
        {
            selectedBorder.gameObject.SetActive(false);
            selectedBorder = null;
        }
        if ( selectedCard != null ) {
            selectedCard.UnsetSelected();
            selectedCard = null;
        }
        // Reset so the next entry starts in border selection.
        CardSelectMode = false;

        base.ExitPuzzle();
    }
	public override void OnUpdate()
	{
        base.OnUpdate();
        // Indices are taken once per frame, so each move in this frame is relative to the
        // selection at the start of the frame. Cards are stepped as rows of three, so +3 and -3
        // move down and up a row. Example: from card 4, up looks from index 1 and down from index
        // 7.
        int borderNumber = Borders.IndexOf( selectedBorder ); //empty border number
        int upperBorderNumber = borderNumber + 1; // border number of one above number
        int lowerBorderNumber = borderNumber - 1; // border number of one below number

        int cardNumber = Cards.IndexOf( selectedCard ); // selected card number
        int upCardNumber = cardNumber + 1; // card number of one to the right
        int downCardNumber = cardNumber - 1; //card number of one to the left
        int upDownCardNumber = cardNumber + 3; // card number of one below
        int downUpCardNumber = cardNumber - 3; // card number of one above

        if (!CardSelectMode)
        {
            // In border mode the card highlight is cleared every frame.
            if (selectedCard != null) {
                selectedCard.UnsetSelected();
            }

            // Up moves to the previous border index and Down to the next; both stop at the ends of
            // the list. Only the selected border's object is active.
            if (PuzzleInput.IsLimitedPuzzleUp() && lowerBorderNumber >=0 )
            {
                selectedBorder.gameObject.SetActive( false );
                selectedBorder = Borders[ lowerBorderNumber ];
                selectedBorder.gameObject.SetActive( true );

                EventHelper.RaiseEvent<object, EventArgs>( this, OnSelectAbsenceSlot, EventArgs.Empty );
            }
            if (PuzzleInput.IsLimitedPuzzleDown() && upperBorderNumber < Borders.Count)
            {
                selectedBorder.gameObject.SetActive(false);
                selectedBorder = Borders[upperBorderNumber];
                selectedBorder.gameObject.SetActive(true);

                EventHelper.RaiseEvent<object, EventArgs>( this, OnSelectAbsenceSlot, EventArgs.Empty );
            }
        } 

        if ( CardSelectMode ) {
            if ( PuzzleInput.IsLimitedPuzzleLeft() ) {
                // Searches leftward for the nearest card that is not deployed, never landing on
                // the card at index 2; if none qualifies, the selection stays put.
                for ( int i = downCardNumber; i >= 0; --i ) {
                    if ( !Cards[ i ].Deployed && Cards[ i ] != Cards[ 2 ] ) {
                        selectedCard.UnsetSelected();
                        selectedCard = Cards[ i ];
                        selectedCard.SetSelected();

                        EventHelper.RaiseEvent<object, EventArgs>( this, OnSelectCardSlot, EventArgs.Empty );
                        break;
                    }
                }
            }
            if ( PuzzleInput.IsLimitedPuzzleRight() ) {
                for ( int i = upCardNumber; i < Cards.Count; ++i ) {
                    // The rightward search mirrors the left one but never lands on index 3.
                    if ( !Cards[ i ].Deployed && Cards[i] != Cards[3] ) {
                        selectedCard.UnsetSelected();
                        selectedCard = Cards[ i ];
                        selectedCard.SetSelected();

                        EventHelper.RaiseEvent<object, EventArgs>( this, OnSelectCardSlot, EventArgs.Empty );
                        break;
                    }
                }
            }
            if ( PuzzleInput.IsLimitedPuzzleUp() ) {
                // Starts one row up and walks backward through lower indices, so a deployed card
                // above yields the nearest free card before it. Example: from card 5 with card 2
                // deployed, it checks 2, then 1.
                for ( int i = downUpCardNumber; i >= 0; --i ) {
                    if ( !Cards[ i ].Deployed ) {
                        selectedCard.UnsetSelected();
                        selectedCard = Cards[ i ];
                        selectedCard.SetSelected();

                        EventHelper.RaiseEvent<object, EventArgs>( this, OnSelectCardSlot, EventArgs.Empty );
                        break;
                    }
                }
            }
            if ( PuzzleInput.IsLimitedPuzzleDown() ) {
                // Starts one row down and walks forward, taking the first card that is not
                // deployed.
                for ( int i = upDownCardNumber; i < Cards.Count; ++i ) {
                    if ( !Cards[ i ].Deployed ) {
                        selectedCard.UnsetSelected();
                        selectedCard = Cards[ i ];
                        selectedCard.SetSelected();

                        EventHelper.RaiseEvent<object, EventArgs>( this, OnSelectCardSlot, EventArgs.Empty );
                        break;
                    }
                }
            }

            if (selectedCard != null)
            {
                selectedCard.SelectedUpdate();
            }
        }

        // Mode switches here only affect navigation from the next frame, because the input checks
        // above have already run.
        if ( PuzzleInput.IsLimitedPuzzleInteract() ) {
			if ( !CardSelectMode ) {
                // An occupied slot is emptied: its card goes back to its start position and
                // becomes selectable again, and the mode stays on borders.
                if ( selectedBorder.Carded != null) {
                    selectedCard = selectedBorder.Carded;
                    selectedCard.Return();
                    selectedCard.Deployed = false;
                    selectedBorder.Carded = null;

                    EventHelper.RaiseEvent<object, EventArgs>( this, OnRemoveCardFromAbsenceBoard, EventArgs.Empty );
                } else {
                    CardSelectMode = true;

                    EventHelper.RaiseEvent<object, EventArgs>( this, OnActivateCardBoard, EventArgs.Empty );

                    // Moves the highlight to the first card that is not deployed.
                    for ( int i = 0; i < Cards.Count; i++ ) {
                        if ( !Cards[ i ].Deployed ) {
                            selectedCard.UnsetSelected();
                            selectedCard = Cards[ i ];
                            selectedCard.SetSelected();
                            break;
                        }
                    }
                }
			} else {
                // Placing drops the card at the slot's cached position and marks it deployed, then
                // returns to border mode.
                CardSelectMode = false;
                selectedCard.Place( selectedBorder.X, selectedBorder.Y, selectedBorder.Z );
                selectedCard.Deployed = true;
                selectedBorder.Carded = selectedCard as AbsenceBoardCard;

                EventHelper.RaiseEvent<object, EventArgs>( this, OnAddCardToAbsenceBoard, EventArgs.Empty );
            }
		}

        // Done when each card sits on the border at its CorrectAnswer index; with no cards this
        // holds at once. The check runs every frame, so completion is raised on each frame it
        // still holds.
        bool finished = true;
        for ( int i = 0; i < Cards.Count; ++i ) {
            if ( Borders[ Cards[ i ].CorrectAnswer ].Carded != Cards[ i ] ) {
                finished = false;
                break;
            }
        }
        if ( finished ) {
            EventHelper.RaiseEvent<object, EventArgs>( this, OnPuzzleCompleted, EventArgs.Empty );

            SetCompleted();
        }
    }
}
#endregion

#region Animal Lock
public class AnimalLock : AnimalLockSelectable
{
	public float x;
	public float y;
	public float z;

	public GameObject keyInLock;

	/// <summary>
	/// Links to other locks for each direction, exposed through the matching properties.
	/// </summary>
	public AnimalLock leftArr;
	public AnimalLock rightArr;
	public AnimalLock upArr;
	public AnimalLock downArr;

	public AnimalLockKey keyed;

	public override GameObject KeyInLock
	{
		get { return keyInLock; }
	}

	public override float X
	{
		get { return x; }
	}

	public override float Y
	{
		get { return y; }
	}

	public override float Z
	{
		get { return z; }
	}

	public override AnimalLock LeftArr
	{
		get { return leftArr; }
	}

	public override AnimalLock RightArr
	{
		get { return rightArr; }
	}

	public override AnimalLock UpArr
	{
		get { return upArr; }
	}

	public override AnimalLock DownArr
	{
		get { return downArr; }
	}

	public override AnimalLockKey Keyed
	{
		get { return keyed; }
		set { keyed = value; }
	}

	// Use this for initialization
	void Start()
	{
		// Caches the lock's world position at Start for the X, Y and Z properties.
		x = this.transform.position.x;
		y = this.transform.position.y;
		z = this.transform.position.z;
	}
}

public class AnimalLockKey : AnimalLockKeySelectable
{
	public Renderer PHrenderer;
	public Material StandardMat;
	public Material HighlightMat;
	public int correctAnswer;
	public bool isPlaced;

	public void Start()
	{
		// Takes the renderer from this object at Start, replacing any inspector value.
		PHrenderer = this.GetComponent<Renderer>();
	}

	public override bool IsPlaced
	{
		get { return isPlaced; }
		set { isPlaced = value; }
	}
	public override int CorrectAnswer
	{
		get { return correctAnswer; }
	}

	public override void SetSelected()
	{
		// Unlike the absence board card, the whole main material is swapped rather than one slot.
		PHrenderer.material = HighlightMat;
	}

	public override void UnsetSelected()
	{
		PHrenderer.material = StandardMat;
	}

	public override void VanishingAct()
	{
		// Hides the key by disabling its renderer only; the object stays active.
		PHrenderer.enabled = false;
	}

	public override void AppearanceAct()
	{
		PHrenderer.enabled = true;
	}
}
#endregion
