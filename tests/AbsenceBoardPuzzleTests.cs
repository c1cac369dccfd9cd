/*
 * Builds a two-card absence board in a puzzle level and drives it with puzzle button presses.
 * Interact twice takes a card and drops it into the selected slot, which moves the card onto the
 * slot's position and records it as that slot's card. The puzzle counts as completed only once
 * each card sits in the slot whose index matches its correctAnswer.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The absence board: cards are placed into slots; solved when every card is in its own slot.</summary>
public class AbsenceBoardPuzzleTests : PuzzleLevel
{
    [Fact]
    public void EachCardIsPlacedInItsSlot()
    {
        List<AbsenceBoardCard> cards = new List<AbsenceBoardCard>();
        List<AbsenceBoardBorder> borders = new List<AbsenceBoardBorder>();
        AbsenceBoardPuzzleBehaviour puzzle = Enter(() => PuzzleHost<AbsenceBoardPuzzleBehaviour>("PUZZLE_ABSENCE", p =>
        {
            for (int i = 0; i < 2; i++)
            {
                AbsenceBoardCard card = Part<MeshRenderer>("Card" + i).gameObject.AddComponent<AbsenceBoardCard>();
                card.GetComponent<MeshRenderer>().materials = new[] { Mat("Card"), Mat("Standard") };
                // Cards sit at x = 1 and slots at x = -1, one row per index i, so a placed card is
                // expected at (-1, i, 0).
                card.transform.position = new Vector3(1f, i, 0f);
                card.StandardMat = Mat("Standard");
                card.HighlightMat = Mat("Highlight");
                card.correctAnswer = i;
                cards.Add(card);
                AbsenceBoardBorder border = Part<AbsenceBoardBorder>("Slot" + i);
                border.transform.position = new Vector3(-1f, i, 0f);
                borders.Add(border);
            }
            p.Cards = cards.ConvertAll(c => (AbsenceBoardCardSelectable)c);
            p.Borders = borders.ConvertAll(b => (AbsenceBoardBorderSelectable)b);
        }));

        Press(5, "PuzzleInteract", "PuzzleInteract");
        Assert.Equal(new Vector3(-1f, 0f, 0f), cards[0].transform.position);
        Assert.Same(cards[0], borders[0].Carded);
        Assert.False(puzzle.Puzzle.IsCompleted);

        // Card 1 is only reached after a PuzzleDown, and dropping it into slot 1 completes the
        // board.
        Press(5, "PuzzleDown", "PuzzleInteract", "PuzzleInteract");
        Assert.Equal(new Vector3(-1f, 1f, 0f), cards[1].transform.position);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }
}
