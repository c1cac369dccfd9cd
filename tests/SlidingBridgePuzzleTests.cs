/*
 * Builds three bridge sections at local z 4, 6 and 8, each with its own lever. Section 0 is linked
 * to section 2, which moves inverted, and section 1 counts as broken while the rubble object is
 * active. Each press is followed by 40 frames before positions are read. A slide moves a section
 * one stop of 2 units along x.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Interact slides the selected bridge section, and its linked sections, one stop along; a broken section cannot be selected or moved and its lever is hidden.</summary>
public class SlidingBridgePuzzleTests : PuzzleLevel
{
    [Fact]
    public void SectionsSlideWithTheirLinksAndABrokenSectionIsSkipped()
    {
        SlidingBridgePuzzleBridgeSection[] sections = new SlidingBridgePuzzleBridgeSection[3];
        Renderer[] levers = new Renderer[3];
        GameObject rubble = null;
        Enter(() => PuzzleHost<SlidingBridgePuzzleBehaviour>("PUZZLE_BRIDGE", p =>
        {
            rubble = new GameObject("Rubble");
            for (int i = 0; i < 3; i++)
            {
                sections[i] = Part<SlidingBridgePuzzleBridgeSection>("Section" + i);
                sections[i].transform.localPosition = new Vector3(0f, 0f, 4f + 2f * i);
                // The field's element type is non-public, so its empty array is created through
                // reflection.
                Serialized(sections[i], "_selectionSettings", System.Array.CreateInstance(typeof(SlidingBridgePuzzleBridgeSection).GetNestedType("SlidingBridgeSelectionSettings", System.Reflection.BindingFlags.NonPublic), 0));
                Serialized(sections[i], "_brokenConditions", new Condition[0]);
                Serialized(sections[i], "_linkedSections", new SlidingBridgePuzzleBridgeSection[0]);
                levers[i] = Part<MeshRenderer>("Lever" + i);
                SlidingBridgePuzzleControlsBehaviour controls = levers[i].gameObject.AddComponent<SlidingBridgePuzzleControlsBehaviour>();
                Serialized(controls, "_bridge", sections[i]);
                Serialized(controls, "_leverRenderer", levers[i]);
            }
            Serialized(sections[0], "_linkedSections", new[] { sections[2] });
            Serialized(sections[2], "_inverse", true);
            // Rubble is created active, so section 1 starts broken with its lever hidden.
            Serialized(sections[1], "_brokenConditions", new Condition[] { Place<ObjectIsActiveCondition>("Broken", c => c.objectToBeActive = rubble) });
            Serialized(p, "_bridgeSections", sections);
        }));

        Assert.False(levers[1].enabled);
        Assert.True(levers[0].enabled);
        Press(40, "PuzzleInteract");
        Assert.Equal(new Vector3(2f, 0f, 4f), sections[0].transform.localPosition);
        // Section 2 is linked to section 0 and inverted, so the same slide moves it 2 the other
        // way, to x = -2.
        Assert.Equal(new Vector3(-2f, 0f, 8f), sections[2].transform.localPosition);

        // The broken middle section stops the selection moving on; interact slides the first again.
        Press(40, "PuzzleRight", "PuzzleInteract");
        Assert.Equal(new Vector3(4f, 0f, 4f), sections[0].transform.localPosition);
        // Section 1 is still at its start position, since it was never moved.
        Assert.Equal(new Vector3(0f, 0f, 6f), sections[1].transform.localPosition);

        rubble.SetActive(false);
        Host.Step();
        Assert.True(levers[1].enabled);
        Press(40, "PuzzleRight", "PuzzleInteract", "PuzzleInteract");
        // Two interacts move section 1 two stops, from 0 to 4; it has no links, so section 0 stays
        // at 4.
        Assert.Equal(new Vector3(4f, 0f, 6f), sections[1].transform.localPosition);
        Assert.Equal(new Vector3(4f, 0f, 4f), sections[0].transform.localPosition);
        Assert.Empty(UnexpectedErrors());
    }
}
