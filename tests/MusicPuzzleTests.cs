/*
 * Builds a music room from a hero trigger whose condition gates the puzzle, two spouts each with
 * its own empty, correct and incorrect sounds and an air particle root, and two instruments with
 * animators. Spouts and instruments are paired by array index, so instrument i belongs on spout i.
 * The test checks that nothing sounds while the hero is outside, that each blow sounds a spout by
 * the instrument near it, and that the completion command sets its trigger key once both pairs
 * match.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>While the hero is in the music room the spouts blow every few seconds; each sounds correct, wrong or empty by the instrument on it, and the room's commands run once every spout holds its own instrument.</summary>
public class MusicPuzzleTests : PuzzleLevel
{
    /// <summary>
    /// Groups one spout's airflow component with the sound sources and particles the test checks.
    /// </summary>
    class Spout
    {
        public MusicPuzzleAirflowBehaviour airflow;
        public AudioSource empty, correct, incorrect;
        public ParticleSystem air;
    }

    [Fact]
    public void InstrumentsOnTheirSpoutsPlayTheTune()
    {
        Spout[] spouts = new Spout[2];
        MusicPuzzleInstrumentBehaviour[] instruments = new MusicPuzzleInstrumentBehaviour[2];
        Animator[] models = new Animator[2];
        AddToLevel(() =>
        {
            // With size 8 the box around (0, 0, 8) spans x from -4 to 4 and z from 4 to 12, so the
            // hero moved to (0, 0, 8) later is inside it.
            GameObject room = Start.GameScenes.HeroTrigger("MusicRoom", new Vector3(0f, 0f, 8f));
            room.GetComponent<BoxCollider>().size = new Vector3(8f, 4f, 8f);
            Condition inRoom = room.AddComponent<MainCharacterColliderTriggerConditionBehaviour>();
            for (int i = 0; i < 2; i++)
            {
                Spout spout = spouts[i] = new Spout();
                GameObject airRoot = new GameObject("Air" + i);
                spout.air = Part<ParticleSystem>("Particles", airRoot.transform);
                spout.empty = Sound("Empty" + i);
                spout.correct = Sound("Correct" + i);
                spout.incorrect = Sound("Incorrect" + i);
                spout.airflow = Place<MusicPuzzleAirflowBehaviour>("Spout" + i, a =>
                {
                    Serialized(a, "_airRoot", airRoot);
                    Serialized(a, "_emptyAudioSource", spout.empty);
                    Serialized(a, "_correctAudioSource", spout.correct);
                    Serialized(a, "_incorrectAudioSource", spout.incorrect);
                });
                spout.airflow.transform.position = new Vector3(2f * i, 0f, 10f);
                Animator model = models[i] = new GameObject("InstrumentModel").AddComponent<Animator>();
                instruments[i] = Place<MusicPuzzleInstrumentBehaviour>("Instrument" + i, m => Serialized(m, "_animator", model));
            }
            // The first instrument stands on the second spout; the second stands apart.
            instruments[0].transform.position = new Vector3(2f, 0f, 10.2f);
            instruments[1].transform.position = new Vector3(-3f, 0f, 6f);
            SetBoolTriggerCommandBehaviour solved = Place<SetBoolTriggerCommandBehaviour>("Solved", c => Serialized(c, "_triggerKey", "MUSIC_SOLVED"));
            Place<MusicPuzzleBehaviour>("MusicPuzzle", m =>
            {
                Serialized(m, "_activeConditions", new[] { inRoom });
                Serialized(m, "_completionCommands", new CommandBehaviour[] { solved });
                Serialized(m, "_airflows", new[] { spouts[0].airflow, spouts[1].airflow });
                Serialized(m, "_instruments", instruments);
            });
        });
        GameState game = StartNewGame();
        Host.Step(120);
        // With the hero outside the room, 120 steps pass without either spout sounding.
        Assert.False(spouts[0].empty.isPlaying || spouts[1].incorrect.isPlaying);

        Hero.transform.position = new Vector3(0f, 0f, 8f);
        Host.Step(95);
        // Spout 0 has no instrument near it and sounds empty; spout 1 holds instrument 0, which
        // belongs on spout 0, and sounds incorrect.
        Assert.True(spouts[0].empty.isPlaying);
        Assert.True(spouts[1].incorrect.isPlaying);
        Assert.True(spouts[1].air.isPlaying);
        Assert.False(models[0].GetBool("PlayCorrect"));
        Assert.False(game.TriggerSystem.IsKeySet("MUSIC_SOLVED"));
        Host.Step(70);
        // Seventy steps later the air on spout 1 has stopped, so a blow is a burst rather than a
        // steady flow.
        Assert.False(spouts[1].air.isPlaying);

        // Pushed onto their own spouts.
        instruments[0].transform.position = new Vector3(0.1f, 0f, 10f);
        // Instrument 1 sits 0.2 off its spout and instrument 0 sits 0.1 off its own, so a small
        // offset still counts as on the spout.
        instruments[1].transform.position = new Vector3(2f, 0f, 9.8f);
        Host.Step(30);
        Assert.True(spouts[0].correct.isPlaying);
        Assert.True(spouts[1].correct.isPlaying);
        Assert.True(models[1].GetBool("PlayCorrect"));
        // With both pairs matched, the completion command has run and set MUSIC_SOLVED.
        Assert.True(game.TriggerSystem.IsKeySet("MUSIC_SOLVED"));
        Assert.Empty(UnexpectedErrors());
    }
}
