using System;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A carried painting swaps places with the next socket's; once every painting hangs in its own socket the letters fade in and the puzzle is solved. Picking a painting up plays the select sound, hanging it the place sound.</summary>
public class PaintingPuzzleTests : PuzzleLevel
{
    readonly Transform[] sockets = new Transform[5];
    readonly Transform[] paintings = new Transform[5];
    readonly CanvasGroup[] letters = new CanvasGroup[5];
    GameObject hover;

    PaintingPuzzleBehaviour EnterPaintings(Action<PaintingPuzzleBehaviour> inspector = null)
    {
        return Enter(() => PuzzleHost<PaintingPuzzleBehaviour>("PUZZLE_PAINTINGS", p =>
        {
            for (int i = 0; i < 5; i++)
            {
                sockets[i] = new GameObject("Socket" + i).transform;
                letters[i] = Part<CanvasGroup>("Letter", sockets[i]);
                paintings[i] = new GameObject("Painting" + i).transform;
            }
            hover = new GameObject("Hover");
            Serialized(p, "paintingSockets", sockets);
            Serialized(p, "paintings", paintings);
            Serialized(p, "hoverObject", hover);
            Serialized(p, "selectionObject", new GameObject("Selection"));
            if (inspector != null) inspector(p);
        }));
    }

    [Fact]
    public void CarryingThePaintingsIntoOrderFadesInTheLetters()
    {
        PaintingPuzzleBehaviour puzzle = EnterPaintings();

        Assert.Same(sockets[2], paintings[0].parent);
        Assert.True(hover.activeSelf);
        Assert.Equal(0f, letters[0].alpha);

        // Painting 2 is carried from the first socket to the third, painting 4 from the first to the last,
        // then painting 1 from the fourth socket to the second.
        Press(3, "PuzzleInteract", "PuzzleRight", "PuzzleRight", "PuzzleInteract", "PuzzleLeft", "PuzzleLeft");
        Assert.Same(sockets[2], paintings[2].parent);
        Press(3, "PuzzleInteract", "PuzzleRight", "PuzzleRight", "PuzzleRight", "PuzzleRight", "PuzzleInteract", "PuzzleLeft");
        Assert.Same(sockets[4], paintings[4].parent);
        Assert.False(puzzle.Puzzle.IsCompleted);
        Press(3, "PuzzleInteract", "PuzzleLeft", "PuzzleLeft");
        for (int i = 0; i < 5; i++) Assert.Same(sockets[i], paintings[i].parent);
        Assert.False(hover.activeSelf);

        Host.Step(45);
        Assert.InRange(letters[0].alpha, 0.1f, 0.9f);
        Assert.False(puzzle.Puzzle.IsCompleted);
        Host.Step(50);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Equal(1f, letters[4].alpha);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void PickingUpAPaintingPlaysTheSelectSoundAndHangingItThePlaceSound()
    {
        AudioSource audio = null;
        EnterPaintings(p =>
        {
            audio = Sound("PaintingAudio");
            Serialized(p, "audioSource", audio);
            Serialized(p, "selectPaintingAudio", new AudioClip("Select", 0.2f));
            Serialized(p, "placePaintingAudio", new AudioClip("Place", 3f));
        });

        Host.Step(100);
        Press(30, "PuzzleInteract");
        Assert.False(audio.isPlaying);
        Press(30, "PuzzleInteract");
        Assert.True(audio.isPlaying);
    }
}
