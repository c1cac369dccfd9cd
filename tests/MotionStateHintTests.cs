/*
 * Sets up a motion-state tutorial view under the HUD with one entry that ties the crouch motion
 * state to a single message, then toggles crouch and checks the hint root's visibility and the
 * text and image shown. The view's fields are filled through Serialized, and its items come from
 * the TutorialItem prefab.
 */
using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Motion-state tutorial hints: the hint for crouching shows while the hero crouches.</summary>
public class MotionStateHintTests : HeroTest
{
    [Fact]
    public void TheCrouchHintShowsOnEnteringCrouchAndHidesOnLeavingIt()
    {
        StartNewGame();
        GameObject root = null;
        Host.Build(() =>
        {
            GameObject hints = new GameObject("MotionStateHints");
            hints.transform.SetParent(GameObject.Find("HUD").transform);
            root = new GameObject("Hint");
            root.transform.SetParent(hints.transform);
            // The hint root starts inactive, so any later activeSelf of true comes from the view.
            root.SetActive(false);
            CharacterMotionStateTutorialViewBehaviour view = hints.AddComponent<CharacterMotionStateTutorialViewBehaviour>();
            Serialized(view, "_spriteStringPrefab", ((GameObject)Resources.Load("TutorialItem")).GetComponent<SpriteStringViewItem>());
            Serialized(view, "_itemParent", root.transform);
            Serialized(view, "_rootObject", root);
            CharacterMotionStateTutorialViewBehaviour.StateTutorial crouch = new CharacterMotionStateTutorialViewBehaviour.StateTutorial();
            Serialized(crouch, "_stateTypeName", typeof(CrouchCharacterMotionState).FullName);
            TutorialSpriteStringContainer message = new TutorialSpriteStringContainer();
            Serialized(message, "_imageId", "HideTutorial");
            Serialized(message, "_textKey", "TUTORIAL_TEST_CROUCH");
            Serialized(crouch, "_tutorials", new[] { message });
            Serialized(view, "_stateTutorials", new[] { crouch });
        });
        Host.Step(5);
        Animator animator = Hero.GetComponent<Animator>();

        // After the press the animator's Crouching flag is already set, but the root stays hidden
        // until the animator reaches the CrouchIdle state, so the hint follows the motion state
        // rather than the input.
        Host.Press("ToggleCrouch");
        Host.Step();
        Assert.True(animator.GetBool("Crouching"));
        Assert.False(root.activeSelf);
        Animate("Base Layer.BasedSM.CrouchIdle");
        Assert.True(root.activeSelf);
        Assert.Contains("Crouch", GameScenes.ScreenTexts());
        // The message's image id is expected to show up as the sprite name of the item's image.
        Assert.Equal("HideTutorial", root.GetComponentInChildren<TutorialImage>().GetComponent<UnityEngine.UI.Image>().sprite.name);

        Host.Press("ToggleCrouch");
        Host.Step();
        Assert.False(animator.GetBool("Crouching"));
        // Leaving crouch hides the root only once the animator is back in Idle, and the crouch
        // text is gone from the screen.
        Animate("Base Layer.BasedSM.Idle");
        Assert.False(root.activeSelf);
        Assert.DoesNotContain("Crouch", GameScenes.ScreenTexts());
        Assert.Empty(UnexpectedErrors());
    }
}
