using System.Reflection;
using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>J114 motion-state tutorial hints: the hint for crouching shows while the hero crouches.</summary>
public class MotionStateHintTests : GameStart
{
    static FieldInfo BaseField(string name) { return typeof(SpriteStringView).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic); }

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
            root.SetActive(false);
            CharacterMotionStateTutorialViewBehaviour view = hints.AddComponent<CharacterMotionStateTutorialViewBehaviour>();
            BaseField("_spriteStringPrefab").SetValue(view, ((GameObject)Resources.Load("TutorialItem")).GetComponent<SpriteStringViewItem>());
            BaseField("_itemParent").SetValue(view, root.transform);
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

        Host.Press("ToggleCrouch");
        Host.Step();
        Assert.True(animator.GetBool("Crouching"));
        Assert.False(root.activeSelf);
        // The stand-in animator has no transitions: the state its controller moves to on Crouching.
        animator.Play("Base Layer.BasedSM.CrouchIdle");
        Host.Step(2);
        Assert.True(root.activeSelf);
        Assert.Contains("Crouch", GameScenes.ScreenTexts());
        Assert.Equal("HideTutorial", root.GetComponentInChildren<TutorialImage>().GetComponent<UnityEngine.UI.Image>().sprite.name);

        Host.Press("ToggleCrouch");
        Host.Step();
        Assert.False(animator.GetBool("Crouching"));
        animator.Play("Base Layer.BasedSM.Idle");
        Host.Step(2);
        Assert.False(root.activeSelf);
        Assert.DoesNotContain("Crouch", GameScenes.ScreenTexts());
        Assert.Empty(errors.FindAll(e => !e.StartsWith("Failed to")));
    }
}
