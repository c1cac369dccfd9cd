/*
 * Shows exactly one diamond from the Diamonds list at a time and lets the player cycle through
 * them while this disk is the highlighted one. Start picks the first diamond, and
 * SelectNextDiamond advances the choice. Start and SelectedUpdate both keep only the chosen
 * diamond's GameObject active. Update turns the choice into an index that the puzzle compares with
 * correctAnswerID, and SetSelected and UnsetSelected swap the disk's material to show focus.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;

public class DiamondDisk : DiamondDiskSelectable
{

    [FormerlySerializedAs("renderer")]
    public Renderer myRenderer;

    public Material StandardMat;
    public Material HighlightMat;

    /// <summary>
    /// Index of the chosen diamond in Diamonds. Update rewrites it every frame, so any value set in
    /// the inspector is overwritten.
    /// </summary>
    public int selectedDiamondID;
    public int correctAnswerID;

    public List<GameObject> Diamonds;
    private GameObject selectedDiamond;

    public override int SelectedDiamondID
    {
        get
        {
            return selectedDiamondID;
        }
    }

    public override int CorrectAnswerID
    {
        get
        {
            return correctAnswerID;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Replaces any inspector-assigned renderer with the Renderer on this GameObject.
        myRenderer = GetComponent<Renderer>();

        // Needs at least one diamond, because the first entry is the starting choice.
        selectedDiamond = Diamonds[0];
        selectedDiamond.gameObject.SetActive(true);

        for (int i = 0; i < Diamonds.Count; i++)
        {
            if (Diamonds[i].activeSelf && selectedDiamond != Diamonds[i])
            {
                Diamonds[i].gameObject.SetActive(false);
            }
            if (Diamonds[i].activeSelf == false && selectedDiamond == Diamonds[i])
            {
                Diamonds[i].gameObject.SetActive(true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Because this runs every frame, SelectedDiamondID reflects the choice as of the last
        // Update. IndexOf gives -1 only if selectedDiamond is not in the list.
        selectedDiamondID = Diamonds.IndexOf(selectedDiamond);
    }

    public override void SelectedUpdate()
    {
        if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleInteract())
        {
            SelectNextDiamond();
        }

        for (int i = 0; i < Diamonds.Count; i++)
        {
            if (Diamonds[i].activeSelf && selectedDiamond != Diamonds[i])
            {
                Diamonds[i].gameObject.SetActive(false);
            }
            if (Diamonds[i].activeSelf == false && selectedDiamond == Diamonds[i])
            {
                Diamonds[i].gameObject.SetActive(true);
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

    public override void SelectNextDiamond()
    {
        int curInd = Diamonds.IndexOf(selectedDiamond);
        int tmpInd = curInd + 1;

        // The choice wraps after the element at index 5, so the list needs at least six entries.
        // For example, index 2 goes to 3, and index 5 goes back to 0.
        if (selectedDiamond != Diamonds[5])
        {
            selectedDiamond = Diamonds[tmpInd];
        }
        else
        {
            selectedDiamond = Diamonds[0];
        }
    }

}
