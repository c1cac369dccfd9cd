/*
 * Attaches a radio behaviour to the hero in code, pointing it at a new radio object and a hand
 * offset. It then starts a one-line dialogue, marked as a radio conversation, through its start
 * command. The test samples state before the call, five frames into it and five frames after it
 * ends, so each flag can be seen being set and then cleared.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>During a radio conversation the hero holds the radio in hand, and puzzles and advanced movement are blocked; at its end the radio is put away.</summary>
public class RadioTests : GameStart
{
    [Fact]
    public void ARadioConversationPutsTheRadioInHandAndBlocksPuzzlesAndAdvancedMovement()
    {
        GameObject radio = null;
        Transform hand = null;
        StartConversationCommandBehaviour start = null;
        AddToLevel(() =>
        {
            GameObject hero = Hero;
            hand = hero.transform.Find("Hand_R");
            radio = new GameObject("Radio");
            RadioBehaviour radioBehaviour = hero.AddComponent<RadioBehaviour>();
            Serialized(radioBehaviour, "_characterAnimator", hero.GetComponent<Animator>());
            Serialized(radioBehaviour, "_radioRoot", radio);
            Serialized(radioBehaviour, "_characterMotionSystem", hero.GetComponent<CharacterMotionSystemBehaviour>());
            // The offset container is given only the hand transform, and the radio is asserted to
            // be parented to Hand_R once equipped.
            TransformOffsetContainer inHand = new TransformOffsetContainer();
            Serialized(inHand, "_transform", hand);
            Serialized(radioBehaviour, "_equippedTransformOffsets", inHand);

            DialogueBehaviour call = new GameObject("Dialogue_Radio").AddComponent<DialogueBehaviour>();
            Serialized(call, "_topics", new[] { new DialogueBehaviour.TopicSettings { actorName = "ADAM", lineKey = "TEST_RADIO_1" } });
            Serialized(call, "_endCommands", new List<CommandBehaviour>());
            Serialized(call, "_isRadioConversation", true);
            start = new GameObject("StartRadioCall").AddComponent<StartConversationCommandBehaviour>();
            Serialized(start, "_dialogue", call);
        });
        GameState game = StartNewGame();
        Host.Step(10);
        PlayerController player = game.GameplayBehaviour.playerController;
        // A new GameObject starts active, so seeing it inactive here shows the radio has been put
        // away before any call.
        Assert.False(radio.activeSelf);
        Assert.False(player.IsPuzzleInputBlocked);

        start.Execute();
        Host.Step(5);
        Assert.True(game.ConversationController.ConversationInProgress);
        Assert.True(radio.activeSelf);
        Assert.Same(hand, radio.transform.parent);
        Assert.True(player.IsPuzzleInputBlocked);
        Assert.True(player.IsAdvancedMovementBlocked);

        // No input is pressed while waiting, so the conversation ends without player action; five
        // more frames pass before the flags are read.
        RunUntil(() => !game.ConversationController.ConversationInProgress);
        Host.Step(5);
        Assert.False(radio.activeSelf);
        Assert.False(player.IsPuzzleInputBlocked);
        Assert.False(player.IsAdvancedMovementBlocked);
        Assert.Empty(UnexpectedErrors());
    }
}
