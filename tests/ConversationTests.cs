/*
 * Places a two-topic conversation between the hero and an elder in a started game, then drives it
 * with its start command. The conversation has a teleport to a seat, a close-up camera for the
 * elder's line, head look, talking animation, special idle props and an end command that lights a
 * lamp. PlaceConversation builds the scene and stores what the tests read in fields, and Settings
 * fills private inspector arrays by reflection. The tests check subtitles, voice, camera, input
 * blocking and the hero's position during and after the conversation, and timed sublines on a
 * second subtitle view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dravotec.AV_Origin;
using RootMotion.FinalIK;
using Start;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Dialogue actors, conversations, subtitles (plain and timed sublines): a
/// conversation between the hero and an elder, placed in the level and started by its command.
/// </summary>
public class ConversationTests : GameStart
{
    /// <summary>
    /// These fields are set by PlaceConversation, which each test calls first.
    /// </summary>
    GameState game;
    StartConversationCommandBehaviour start;
    Light lamp;
    Transform seat;
    LookAtIK elderLook;
    AICharacter elderCharacter;
    GameObject book;
    Condition inConversation;

    void PlaceConversation()
    {
        game = StartNewGame();
        // Registers the clip under the resource name the first topic loads. The elder's topic has
        // no audio.
        Engine.Assets["Dialogues/TEST_DOOR_1"] = new AudioClip("TEST_DOOR_1", 2f);
        Host.Build(() =>
        {
            GameObject elder = new GameObject("Elder");
            elder.transform.position = new Vector3(0f, 0f, 3f);
            // The elder is placed beyond the seat and turned to face it.
            elder.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            DialogueActorBehaviour actor = elder.AddComponent<DialogueActorBehaviour>();
            Serialized(actor, "_actorNameKey", "ELDER");
            Serialized(actor, "_sayLineAudioSource", elder.AddComponent<AudioSource>());
            elderLook = elder.AddComponent<LookAtIK>();
            DialogueHeadLookControllerBehaviour look = elder.AddComponent<DialogueHeadLookControllerBehaviour>();
            Serialized(look, "_actorName", "ELDER");
            Serialized(look, "_excludedActorNames", new List<string>());
            elder.AddComponent<CharacterController>();
            elder.AddComponent<NavMeshAgent>();
            // The second layer is the conversation layer, which matches the index 1 given to the
            // animator view below.
            elder.AddComponent<Animator>().runtimeAnimatorController = Host.AnimatorController("Elder", "Base Layer", "Conversation");
            elderCharacter = elder.AddComponent<NavMeshAICharacter>();
            GameObject model = new GameObject("Model");
            model.transform.SetParent(elder.transform);
            DialogueAnimatorView talking = model.AddComponent<DialogueAnimatorView>();
            Serialized(talking, "_animator", elder.GetComponent<Animator>());
            Serialized(talking, "_actor", actor);
            Serialized(talking, "_animatorConversationLayer", 1);
            book = new GameObject("Book");
            book.transform.SetParent(elder.transform);
            SpecialIdleObjectViewBehaviour props = elder.AddComponent<SpecialIdleObjectViewBehaviour>();
            Serialized(props, "_dialogueActor", actor);
            Serialized(props, "_aiCharacter", elderCharacter);
            Serialized(props, "_animator", elder.GetComponent<Animator>());
            // Special idle 2 shows the book, and one test later turns that idle on.
            Settings(props, "_objectSettings", new Dictionary<string, object> { { "id", 2 }, { "objects", new[] { book } } });
            // The other settings lists get empty arrays.
            Settings(props, "_boolSettings");
            Settings(props, "_gestureSettings");

            lamp = new GameObject("Lamp").AddComponent<Light>();
            lamp.enabled = false;
            // This command is listed as the dialogue's end command, so the lamp lights only when
            // the conversation finishes.
            CommandSetEnabled lightLamp = lamp.gameObject.AddComponent<CommandSetEnabled>();
            lightLamp.Target = lamp;

            GameObject door = new GameObject("Dialogue_Door");
            DialogueBehaviour dialogue = door.AddComponent<DialogueBehaviour>();
            Serialized(dialogue, "_topics", new[] { Topic("ADAM", "TEST_DOOR_1", "Dialogues/TEST_DOOR_1"), Topic("ELDER", "TEST_DOOR_2", null) });
            Serialized(dialogue, "_endCommands", new List<CommandBehaviour> { lightLamp });
            door.AddComponent<ConversationInputBlocker>();
            FadeTeleportConversationCommandModifierBehaviour fade = door.AddComponent<FadeTeleportConversationCommandModifierBehaviour>();
            Serialized(fade, "_startCommands", new List<CommandBehaviour>());
            Serialized(fade, "_endCommands", new List<CommandBehaviour>());
            Serialized(fade, "_exitCameraBlend", false);
            // The hero is teleported here for the conversation and returned afterwards.
            seat = new GameObject("AdamSeat").transform;
            seat.SetParent(door.transform);
            seat.position = new Vector3(0f, 0f, 1.5f);
            TeleportDialogueActorBehaviour teleport = seat.gameObject.AddComponent<TeleportDialogueActorBehaviour>();
            Serialized(teleport, "_actorName", "ADAM");
            Serialized(teleport, "_target", seat);

            GameObject elderCamera = new GameObject("ElderCamera");
            elderCamera.transform.SetParent(door.transform);
            elderCamera.transform.position = new Vector3(1f, 1.6f, 1f);
            // This modifier applies to the elder's topic only and blends to this camera over half
            // a second.
            ChangeCameraTopicCommandModifierBehaviour closeUp = elderCamera.AddComponent<ChangeCameraTopicCommandModifierBehaviour>();
            Serialized(closeUp, "_actorName", "ELDER");
            Serialized(closeUp, "_camera", elderCamera.AddComponent<Camera>());
            Serialized(closeUp, "_focus", elder.transform);
            Serialized(closeUp, "_blendTime", 0.5f);

            inConversation = door.AddComponent<IsInConversationConditionBehaviour>();

            start = new GameObject("StartDoorConversation").AddComponent<StartConversationCommandBehaviour>();
            Serialized(start, "_dialogue", dialogue);
        });
        // Two steps let the new components start before a test executes the command.
        Host.Step(2);
    }

    /// <summary>
    /// Builds one topic from who speaks, the localized line key, and the audio resource name, or
    /// null for a silent line.
    /// </summary>
    static DialogueBehaviour.TopicSettings Topic(string actor, string key, string audio)
    {
        return new DialogueBehaviour.TopicSettings { actorName = actor, lineKey = key, audioResourceName = audio };
    }

    /// <summary>Sets an inspector array of a private settings type: one entry with the given fields, or none.</summary>
    static void Settings(Component component, string field, Dictionary<string, object> entry = null)
    {
        // Finds the private instance field, then takes the array's element type from its declared
        // type.
        FieldInfo info = component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
        Type type = info.FieldType.GetElementType();
        Array settings = Array.CreateInstance(type, entry == null ? 0 : 1);
        if (entry != null)
        {
            // Passing true allows a non-public parameterless constructor. Each dictionary key
            // names a public field of that type.
            object setting = Activator.CreateInstance(type, true);
            foreach (KeyValuePair<string, object> value in entry) type.GetField(value.Key).SetValue(setting, value.Value);
            settings.SetValue(setting, 0);
        }
        info.SetValue(component, settings);
    }

    /// <summary>
    /// Reads the flag through the player controller of the current game.
    /// </summary>
    bool InputBlocked { get { return game.GameplayBehaviour.playerController.IsPlayerInputBlocked; } }

    [Fact]
    public void TheCommandRunsTheTopicsWithSubtitlesThenTheEndCommandsAndBlocksInputOnlyMeanwhile()
    {
        PlaceConversation();
        Vector3 standing = Hero.transform.position;
        Assert.False(InputBlocked);
        Assert.False(inConversation.Passes);

        start.Execute();
        // Starting the conversation logs no errors.
        Assert.Empty(UnexpectedErrors());
        Assert.True(game.ConversationController.ConversationInProgress);
        RunUntil(() => OnScreen("Adam: The door will not open."));
        // The hero has been moved to the seat.
        Assert.Equal(seat.position, Hero.transform.position);
        Assert.True(InputBlocked);
        Assert.True(inConversation.Passes);
        // Single fails unless exactly one of the hero's audio sources holds the first topic's
        // clip.
        AudioSource voice = Hero.GetComponentsInChildren<AudioSource>().Single(s => s.clip != null && s.clip.name == "TEST_DOOR_1");
        Assert.True(voice.isPlaying);
        Host.Step(45);
        // After 45 steps the elder's head look has blended nearly fully in. It aims close to a
        // point offset by (0, 1.6, 0.2) from the hero's position.
        Assert.True(elderLook.solver.IKPositionWeight > 0.9f);
        Assert.True(Vector3.Distance(elderLook.solver.target.position, Hero.transform.position + new Vector3(0f, 1.6f, 0.2f)) < 0.05f);

        Animator elderAnimator = elderLook.GetComponent<Animator>();
        // During the hero's line the elder is in fixed-conversation animation but not talking, and
        // no camera blend runs.
        Assert.False(elderAnimator.GetBool("IsTalking"));
        Assert.False(game.GameplayBehaviour.cameraBlendSystem.HasCameraBlender);
        Assert.True(elderAnimator.GetBool("IsInFixedConversation"));

        RunUntil(() => OnScreen("Elder: Wait for dawn."));
        Host.Step();
        // On the elder's line the elder talks and the close-up blend is active. The previous
        // subtitle and voice clip are cleared, and the end command has not run yet.
        Assert.True(elderAnimator.GetBool("IsTalking"));
        Assert.True(game.GameplayBehaviour.cameraBlendSystem.HasCameraBlender);
        Assert.False(OnScreen("Adam: The door will not open."));
        Assert.Null(voice.clip);
        Assert.False(lamp.enabled);

        RunUntil(() => !game.ConversationController.ConversationInProgress);
        // At the end the lamp is lit, the close-up is gone, the hero is back where it stood and
        // input is free.
        Assert.True(lamp.enabled);
        Assert.False(OnScreen("Elder: Wait for dawn."));
        Assert.False(game.GameplayBehaviour.cameraBlendSystem.HasCameraBlender);
        Assert.Equal(standing, Hero.transform.position);
        Assert.False(InputBlocked);
        Assert.False(inConversation.Passes);

        // With subtitles switched off, the same conversation runs without any speaker-prefixed
        // text.
        game.UserSettings.EnableSubtitles.CurrentValue = false;
        start.Execute();
        bool shown = false;
        // The result accumulates across every step, so a single frame of subtitle fails the test.
        RunUntil(() => { shown |= GameScenes.ScreenTexts().Any(t => t.StartsWith("Adam:") || t.StartsWith("Elder:")); return !game.ConversationController.ConversationInProgress; });
        Assert.False(shown);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void TheElderPutsAwaySpecialIdlePropsOnlyWhileInTheConversation()
    {
        PlaceConversation();
        // Turning on special idle 2 shows its book.
        elderCharacter.SetSpecialIdle(true, 2);
        Host.Step();
        Assert.True(book.activeSelf);

        start.Execute();
        Host.Step();
        // Starting the conversation hides the prop, and it comes back a step after the end.
        Assert.False(book.activeSelf);
        RunUntil(() => !game.ConversationController.ConversationInProgress);
        Host.Step();
        Assert.True(book.activeSelf);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void AVoicedTopicShowsItsSublinesAtTheirTimes()
    {
        PlaceConversation();
        Host.Build(() =>
        {
            // Adds a second subtitle view under the HUD with two timed sublines for the first
            // topic: A at 0 s and B at 1 s.
            GameObject subtitles = new GameObject("TimedSubtitles");
            subtitles.transform.SetParent(GameObject.Find("HUD").transform);
            GameObject line = new GameObject("Line");
            line.transform.SetParent(subtitles.transform);
            line.AddComponent<UnityEngine.UI.Text>();
            SubtitleDialogueViewBehaviour view = subtitles.AddComponent<SubtitleDialogueViewBehaviour>();
            Serialized(view, "_subtitleRoot", line);
            Serialized(view, "_subtitleText", line.AddComponent<LocalizedText>());
            Type sublineType = typeof(SubtitleDialogueViewBehaviour).GetNestedType("MultilineSubtitleSubline", BindingFlags.NonPublic);
            Array sublines = Array.CreateInstance(sublineType, 2);
            for (int i = 0; i < 2; i++)
            {
                object subline = Activator.CreateInstance(sublineType, true);
                sublineType.GetField("SubtitleKey").SetValue(subline, i == 0 ? "TEST_DOOR_1_A" : "TEST_DOOR_1_B");
                sublineType.GetField("Timestamp").SetValue(subline, i * 1f);
                sublines.SetValue(subline, i);
            }
            Settings(view, "_multilineTopicSettings", new Dictionary<string, object> { { "TopicKey", "TEST_DOOR_1" }, { "Sublines", sublines } });
        });
        Host.Step(2);

        start.Execute();
        RunUntil(() => OnScreen("Adam: The door..."));
        // The subtitle display already in place still shows the whole line beside the first
        // subline.
        Assert.True(OnScreen("Adam: The door will not open."));
        // The test expects 15 steps to stay before the 1 s mark.
        Host.Step(15);
        Assert.True(OnScreen("Adam: The door..."));
        RunUntil(() => OnScreen("Adam: ...will not open."));
        Assert.False(OnScreen("Adam: The door..."));
        RunUntil(() => OnScreen("Elder: Wait for dawn."));
        // The elder's topic has no sublines, so the added view shows the whole line too, giving
        // two copies.
        Assert.Equal(2, GameScenes.ScreenTexts().Count(t => t == "Elder: Wait for dawn."));
        Assert.Empty(UnexpectedErrors());
    }
}
