/*
 * Adds tutorials to a running game and checks the tutorial view's child layouts, found by the
 * names Pause, State and Realtime. PlaceTutorials starts the game and then adds a look tutorial
 * that starts while the hero stands in a trigger area. It also adds a jump tutorial whose start
 * condition is the look tutorial's completion. The first two tests follow that chain through
 * hiding the pause layout and then jumping. The third test builds a torch tutorial with no start
 * conditions and a three-second completion timer, and watches its realtime layout fade.
 */
using System.Collections.Generic;
using System.Linq;
using Dravotec.AV_Origin;
using Dravotec.Skyworld;
using Start;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tutorials: a pause tutorial starts in its area, shows its layout with the platform's button
/// sprite and completes when hidden; a state tutorial waits for it and completes on a jump; a
/// realtime tutorial fades in and out.
/// </summary>
public class TutorialTests : GameStart
{
    /// <summary>
    /// Set by PlaceTutorials or by the realtime test before the Layout and Tutorial helpers run;
    /// both helpers dereference these fields.
    /// </summary>
    GameState game;
    TutorialViewBehaviour view;
    /// <summary>
    /// The lamp starts disabled and only the look tutorial's completion command enables it, so an
    /// enabled lamp shows that the completion commands ran.
    /// </summary>
    Light lamp;

    void PlaceTutorials()
    {
        game = StartNewGame();
        view = game.GameplayBehaviour.tutorialView;
        Host.Build(() =>
        {
            // The area is placed at the hero's current position, so the hero starts inside it and
            // the look tutorial can start without the hero moving.
            GameObject area = Start.GameScenes.HeroTrigger("LookTutorialArea", Hero.transform.position);
            Condition inArea = area.AddComponent<MainCharacterColliderTriggerConditionBehaviour>();

            lamp = new GameObject("Lamp").AddComponent<Light>();
            lamp.enabled = false;
            CommandSetEnabled lightLamp = lamp.gameObject.AddComponent<CommandSetEnabled>();
            lightLamp.Target = lamp;

            TutorialBehaviour look = area.AddComponent<TutorialBehaviour>();
            Serialized(look, "_tutorialID", "TUTORIAL_TEST_LOOK");
            // The image id doubles as the input the tests press and as the sprite name asserted
            // for the button.
            Serialized(look, "_tutorialMessages", new[] { Message("HideTutorial", "TUTORIAL_TEST_LOOK_BUTTON") });
            Serialized(look, "_tutorialStartConditions", new List<Condition> { inArea });
            // The look tutorial is given an UnpassableConditionBehaviour as its complete
            // condition; the tests complete it by pressing HideTutorial instead.
            Serialized(look, "_tutorialCompleteCondition", area.AddComponent<UnpassableConditionBehaviour>());
            Serialized(look, "_descriptionLocalizationKey", "TUTORIAL_TEST_LOOK_DESCRIPTION");
            Serialized(look, "_sprite", Host.BlankSprite("LookAround"));
            Serialized(look, "_tutorialCompletedCommands", new CommandBehaviour[] { lightLamp });

            GameObject jumpObject = new GameObject("JumpTutorial");
            TutorialsCompletedConditionBehaviour afterLook = jumpObject.AddComponent<TutorialsCompletedConditionBehaviour>();
            // This id must equal the look tutorial's _tutorialID exactly for the jump tutorial to
            // start after it.
            afterLook.tutorialIds = new List<string> { "TUTORIAL_TEST_LOOK" };
            TutorialBehaviour jump = jumpObject.AddComponent<TutorialBehaviour>();
            Serialized(jump, "_tutorialID", "TUTORIAL_TEST_JUMP");
            Serialized(jump, "_tutorialMessages", new[] { Message("HideTutorial", "TUTORIAL_TEST_JUMP_BUTTON") });
            Serialized(jump, "_tutorialStartConditions", new List<Condition> { afterLook });
            Serialized(jump, "_tutorialCompleteCondition", jumpObject.AddComponent<TutorialJumpConditionBehaviour>());
            Serialized(jump, "_tutorialCompletedCommands", new CommandBehaviour[0]);
        });
    }

    /// <summary>
    /// Builds a message container by writing its private fields through Serialized, because the
    /// container is filled the same way for every tutorial.
    /// </summary>
    static TutorialSpriteStringContainer Message(string imageId, string textKey)
    {
        TutorialSpriteStringContainer message = new TutorialSpriteStringContainer();
        Serialized(message, "_imageId", imageId);
        Serialized(message, "_textKey", textKey);
        return message;
    }

    /// <summary>
    /// Find takes a slash path relative to the view, such as "Pause/PauseImage"; a missing child
    /// yields null and the .gameObject access then throws.
    /// </summary>
    GameObject Layout(string name) { return view.transform.Find(name).gameObject; }

    TutorialModel Tutorial(string id) { return game.TutorialController.TutorialSystem.GetTutorial(id); }

    /// <summary>
    /// Waiting for the tutorial's text first ensures the press lands while the pause layout is
    /// shown; the two frames let the hide and the completion take effect.
    /// </summary>
    void HideLookTutorial()
    {
        RunUntil(() => OnScreen("Looking around"));
        Host.Press("HideTutorial");
        Host.Step(2);
    }

    [Fact]
    public void ThePauseTutorialStartsInItsAreaShowsItsLayoutAndCompletesWhenHidden()
    {
        PlaceTutorials();
        RunUntil(() => OnScreen("Looking around"));
        Host.Step();
        Assert.True(Layout("Pause").activeSelf);
        Assert.Equal("LookAround", Layout("Pause/PauseImage").GetComponent<Image>().sprite.name);
        Assert.True(OnScreen("Move the camera to look around."));
        Assert.True(OnScreen("Look"));
        // Single throws unless exactly one TutorialImage exists, which matches the single message
        // given to the look tutorial.
        Image button = Layout("Pause/PauseItems").GetComponentsInChildren<TutorialImage>().Single().GetComponent<Image>();
        Assert.Equal("HideTutorial", button.sprite.name);
        // Player input is blocked while the pause tutorial shows; the test expects it to be
        // unblocked again after the tutorial is hidden.
        Assert.True(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        Assert.False(Layout("State").activeSelf);

        Host.Press("HideTutorial");
        Host.Step(2);
        Assert.False(Layout("Pause").activeSelf);
        Assert.True(Tutorial("TUTORIAL_TEST_LOOK").IsCompleted);
        Assert.True(lamp.enabled);
        Assert.False(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void TheJumpTutorialFollowsTheFirstAndCompletesOnAJump()
    {
        PlaceTutorials();
        // Only the look tutorial can become active first, because the jump tutorial's start
        // condition needs the look tutorial to be completed.
        RunUntil(() => game.TutorialController.TutorialSystem.HasActiveTutorial);
        Assert.Equal("TUTORIAL_TEST_LOOK", game.TutorialController.TutorialSystem.ActiveTutorial.ID);
        HideLookTutorial();

        RunUntil(() => Layout("State").activeSelf);
        Host.Step();
        Assert.True(OnScreen("Jump"));
        // After 30 more frames the jump tutorial is still active, so it does not complete without
        // a jump.
        Host.Step(30);
        Assert.True(Tutorial("TUTORIAL_TEST_JUMP").IsActive);

        Host.Press("Jump");
        // The jump event is also sent directly to the hero by message, alongside the button press.
        Hero.SendMessage("OnJumpEvent");
        Host.Step(2);
        Assert.True(Tutorial("TUTORIAL_TEST_JUMP").IsCompleted);
        Assert.False(Layout("State").activeSelf);
        Assert.False(OnScreen("Jump"));
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void TheRealtimeTutorialFadesItsDescriptionInAndOutWhenItsTimeIsUp()
    {
        game = StartNewGame();
        view = game.GameplayBehaviour.tutorialView;
        Host.Build(() =>
        {
            GameObject torch = new GameObject("TorchTutorial");
            TutorialBehaviour tutorial = torch.AddComponent<TutorialBehaviour>();
            TimeSinceTutorialStartedCondition shown = torch.AddComponent<TimeSinceTutorialStartedCondition>();
            // The condition refers back to its own tutorial, and its timer is set to 3 seconds
            // from the tutorial's start.
            Serialized(shown, "tutorialBehaviour", tutorial);
            Serialized(shown, "timer", 3f);
            Serialized(tutorial, "_tutorialID", "TUTORIAL_TEST_TORCH");
            Serialized(tutorial, "_tutorialMessages", new TutorialSpriteStringContainer[0]);
            // With an empty start list the test does no other setup and simply waits for the
            // description text to appear.
            Serialized(tutorial, "_tutorialStartConditions", new List<Condition>());
            Serialized(tutorial, "_tutorialCompleteCondition", shown);
            Serialized(tutorial, "_descriptionLocalizationKey", "TUTORIAL_TEST_TORCH_DESCRIPTION");
            Serialized(tutorial, "_tutorialCompletedCommands", new CommandBehaviour[0]);
        });
        CanvasGroup realtime = Layout("Realtime").GetComponent<CanvasGroup>();
        RunUntil(() => OnScreen("Light the torch to see in the dark."));
        Assert.False(Layout("Pause").activeSelf);
        Assert.False(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        // The alpha reaches 1 as the layout fades in; after completion the test waits for it to
        // reach 0 as the layout fades out.
        RunUntil(() => realtime.alpha >= 1f);
        Assert.True(Tutorial("TUTORIAL_TEST_TORCH").IsActive);

        RunUntil(() => Tutorial("TUTORIAL_TEST_TORCH").IsCompleted);
        RunUntil(() => realtime.alpha <= 0f);
        Assert.Empty(UnexpectedErrors());
    }
}
