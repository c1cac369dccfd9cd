/*
 * Drives a DefaultOneClipAudioPlayerBehaviour through two OneClipAudioPlayerAudioSource wrappers,
 * a delayed looping hum and a one-shot voice, and checks the underlying AudioSources frame by
 * frame.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The one-clip player plays a delayed looped source on the game clock, repeats it after its loop delay, and fades it out before the next source starts.</summary>
public class OneClipAudioPlayerTests : TestScene
{
    [Fact]
    public void DelayedLoopRepeatsAfterItsDelayAndANewSourceWaitsForTheFadeOut()
    {
        AudioSource hum = null, voice = null;
        OneClipAudioPlayerBehaviour player = null;
        Host.Build(() =>
        {
            player = Place<DefaultOneClipAudioPlayerBehaviour>("OneClipPlayer");
            hum = Sound("Hum");
            voice = Sound("Voice");
        });
        OneClipAudioPlayerAudioSource loopedHum = new OneClipAudioPlayerAudioSource(hum, player, 0.5f);
        OneClipAudioPlayerAudioSource voiceOnce = new OneClipAudioPlayerAudioSource(voice, player);

        loopedHum.PlayDelayed(1f);
        // At 30 frames a second, frame 15 is 0.5 s, inside the 1 s delay; frame 33 is 1.1 s,
        // playing; frame 69 is 2.3 s, in the 0.5 s gap after the 1 s clip; frame 81 is 2.7 s,
        // playing again.
        Host.Step(15);
        Assert.True(loopedHum.IsPlaying);
        Assert.False(hum.isPlaying);
        Host.Step(18);
        Assert.True(hum.isPlaying);
        Host.Step(36);
        Assert.False(hum.isPlaying);
        Host.Step(12);
        Assert.True(hum.isPlaying);

        voiceOnce.Play();
        Host.Step(3);
        Assert.True(hum.isPlaying);
        Assert.InRange(hum.volume, 0.1f, 0.9f);
        Assert.False(voice.isPlaying);
        Host.Step(15);
        Assert.False(hum.isPlaying);
        Assert.Equal(1f, hum.volume);
        Assert.True(voice.isPlaying);
        Assert.Empty(errors);
    }
}
