/*
 * Sets up a random-interval player over a weighted two-source player, then steps frames to check
 * when a sound starts again. The owl's weight of 0 means only the crow is ever picked. The fixed
 * 2-second interval and the volume range that holds only 0.3 make both the timing and the volume
 * predictable.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A random-interval player re-triggers a weighted random source after each interval, counting only while nothing plays.</summary>
public class AmbientSoundTests : TestScene
{
    [Fact]
    public void IntervalPlayerRetriggersTheWeightedSourceOnlyAfterTheLastPlayEnded()
    {
        AudioSource crow = null, owl = null;
        Host.Build(() =>
        {
            crow = Sound("Crow");
            owl = Sound("Owl");
            RandomizedAudioPlayer birds = Place<RandomizedAudioPlayer>("Birds", p => p.randomAudioSources = new List<RandomizedAudioPlayer.RandomAudioSource>
            {
                new RandomizedAudioPlayer.RandomAudioSource { audioSource = owl, randomWeight = 0f },
                new RandomizedAudioPlayer.RandomAudioSource { audioSource = crow, hasRandomVolume = true, randomVolume = new RandomRange { minValue = 0.3f, maxValue = 0.3f } },
            });
            Place<RandomIntervalAudioPlayer>("BirdCalls", p => { p.randomizedAudioPlayer = birds; p.randomIntervalTime = new RandomRange { minValue = 2f, maxValue = 2f }; });
        });

        Host.Step(55);
        Assert.False(crow.isPlaying);
        Host.Step(10);
        Assert.True(crow.isPlaying);
        Assert.Equal(0.3f, crow.volume, 4);

        // The next interval only starts counting once the crow has stopped, so the crow is first
        // silent and plays again only after the further steps.
        Host.Step(70);
        Assert.False(crow.isPlaying);
        Host.Step(25);
        Assert.True(crow.isPlaying);
        Assert.False(owl.isPlaying);
        Assert.Empty(errors);
    }
}
