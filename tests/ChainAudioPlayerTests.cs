/*
 * Puts a chain player with a one-second clip and a two-second clip on a single audio source. A
 * play command and a playing condition are wired to it, and the scene is stepped to check the clip
 * order and how long the condition passes.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The play command starts the chain player, which plays its clips in order; its condition passes while it plays.</summary>
public class ChainAudioPlayerTests : TestScene
{
    [Fact]
    public void CommandPlaysTheClipsInOrderAndTheConditionPassesWhileTheyPlay()
    {
        AudioClip first = new AudioClip("Intro", 1f), second = new AudioClip("Verse", 2f);
        AudioSource source = null;
        PlayChainAudioPlayerCommandBehaviour play = null;
        ChainAudioPlayerPlayingConditionBehaviour playing = null;
        Host.Build(() =>
        {
            source = new GameObject("Chain").AddComponent<AudioSource>();
            ChainAudioPlayer chain = source.gameObject.AddComponent<ChainAudioPlayer>();
            chain.audioSource = source;
            chain.audioClips = new List<AudioClip> { first, second };
            play = Place<PlayChainAudioPlayerCommandBehaviour>("PlayChain", c => c.chainAudioPlayer = chain);
            playing = Place<ChainAudioPlayerPlayingConditionBehaviour>("ChainPlaying", c => c.chainAudioPlayer = chain);
        });
        Host.Step();
        Assert.False(playing.Passes);

        play.Execute();
        Assert.Same(first, source.clip);
        Assert.True(playing.Passes);
        // The test expects 45 steps to outlast the first clip, so the source has moved on to the
        // second clip and is still playing.
        Host.Step(45);
        Assert.Same(second, source.clip);
        Assert.True(source.isPlaying);
        Assert.True(playing.Passes);
        // After 60 more steps both clips are over. The condition fails, but the source keeps the
        // last clip rather than being cleared.
        Host.Step(60);
        Assert.False(playing.Passes);
        Assert.Same(second, source.clip);
        Assert.Empty(errors);
    }
}
