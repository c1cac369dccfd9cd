using System.Collections.Generic;
using System.Linq;
using Dravotec.AV_Origin;
using RootMotion.FinalIK;
using Start;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// J109 dialogue actors, J110 conversations, J111 subtitles: a conversation between the hero and an
/// elder, placed in the level and started by its command.
/// </summary>
public class ConversationTests : GameStart
{
    GameState game;
    StartConversationCommandBehaviour start;
    Light lamp;
    Transform seat;
    LookAtIK elderLook;

    void PlaceConversation()
    {
        game = StartNewGame();
        Engine.Assets["Dialogues/TEST_DOOR_1"] = new AudioClip("TEST_DOOR_1", 2f);
        Host.Build(() =>
        {
            GameObject elder = new GameObject("Elder");
            elder.transform.position = new Vector3(0f, 0f, 3f);
            elder.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            DialogueActorBehaviour actor = elder.AddComponent<DialogueActorBehaviour>();
            Serialized(actor, "_actorNameKey", "ELDER");
            Serialized(actor, "_sayLineAudioSource", elder.AddComponent<AudioSource>());
            elderLook = elder.AddComponent<LookAtIK>();
            DialogueHeadLookControllerBehaviour look = elder.AddComponent<DialogueHeadLookControllerBehaviour>();
            Serialized(look, "_actorName", "ELDER");
            Serialized(look, "_excludedActorNames", new List<string>());

            lamp = new GameObject("Lamp").AddComponent<Light>();
            lamp.enabled = false;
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
            seat = new GameObject("AdamSeat").transform;
            seat.SetParent(door.transform);
            seat.position = new Vector3(0f, 0f, 1.5f);
            TeleportDialogueActorBehaviour teleport = seat.gameObject.AddComponent<TeleportDialogueActorBehaviour>();
            Serialized(teleport, "_actorName", "ADAM");
            Serialized(teleport, "_target", seat);

            start = new GameObject("StartDoorConversation").AddComponent<StartConversationCommandBehaviour>();
            Serialized(start, "_dialogue", dialogue);
        });
        Host.Step(2);
    }

    static DialogueBehaviour.TopicSettings Topic(string actor, string key, string audio)
    {
        return new DialogueBehaviour.TopicSettings { actorName = actor, lineKey = key, audioResourceName = audio };
    }

    static bool OnScreen(string text) { return GameScenes.ScreenTexts().Contains(text); }

    bool InputBlocked { get { return game.GameplayBehaviour.playerController.IsPlayerInputBlocked; } }

    [Fact]
    public void TheCommandRunsTheTopicsWithSubtitlesThenTheEndCommandsAndBlocksInputOnlyMeanwhile()
    {
        PlaceConversation();
        Vector3 standing = Hero.transform.position;
        Assert.False(InputBlocked);

        start.Execute();
        Assert.Empty(errors.FindAll(e => !e.StartsWith("Failed to")));
        Assert.True(game.ConversationController.ConversationInProgress);
        RunUntil(() => OnScreen("Adam: The door will not open."));
        Assert.Equal(seat.position, Hero.transform.position);
        Assert.True(InputBlocked);
        AudioSource voice = Hero.GetComponentsInChildren<AudioSource>().Single(s => s.clip != null && s.clip.name == "TEST_DOOR_1");
        Assert.True(voice.isPlaying);
        Host.Step(45);
        Assert.True(elderLook.solver.IKPositionWeight > 0.9f);
        Assert.True(Vector3.Distance(elderLook.solver.target.position, Hero.transform.position + new Vector3(0f, 1.6f, 0.2f)) < 0.05f);

        RunUntil(() => OnScreen("Elder: Wait for dawn."));
        Assert.False(OnScreen("Adam: The door will not open."));
        Assert.Null(voice.clip);
        Assert.False(lamp.enabled);

        RunUntil(() => !game.ConversationController.ConversationInProgress);
        Assert.True(lamp.enabled);
        Assert.False(OnScreen("Elder: Wait for dawn."));
        Assert.Equal(standing, Hero.transform.position);
        Assert.False(InputBlocked);

        game.UserSettings.EnableSubtitles.CurrentValue = false;
        start.Execute();
        bool shown = false;
        RunUntil(() => { shown |= GameScenes.ScreenTexts().Any(t => t.StartsWith("Adam:") || t.StartsWith("Elder:")); return !game.ConversationController.ConversationInProgress; });
        Assert.False(shown);
        Assert.Empty(errors.FindAll(e => !e.StartsWith("Failed to")));
    }
}
